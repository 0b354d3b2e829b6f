using Aftermath.Common.ECS;
using Aftermath.Common.Physics;

namespace Aftermath.Common.WorldState.ExplosiveBarrels
{
    /// <summary>
    /// Each rule-book barrel lives as the world entity of the same id: a missing one that is not
    /// awaited is requested now, and a due request becomes a shootable barrel with full health.
    /// </summary>
    public sealed class SpawnBarrelSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var id in gs.RuleBook.ExplosiveBarrelStats.ComponentIds)
            {
                if (gs.WorldState.ExplosiveBarrel[id] == null && gs.WorldState.RequestSpawnBarrel[id] == null)
                {
                    gs.WorldState.CreateEntity(id).AddRequestSpawnBarrel(gs.Time, id);
                }
            }

            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.RequestSpawnBarrel);
            foreach (var kvp in gs.WorldState.RequestSpawnBarrel)
            {
                if (kvp.Value.Time > gs.Time)
                {
                    continue;
                }

                var stats = gs.RuleBook.ExplosiveBarrelStats[kvp.Value.BarrelStatsId];
                var e = gs.WorldState[kvp.Key];
                e.AddExplosiveBarrel();
                e.AddTransform(stats.Center, 0f);
                e.AddHealth(stats.Health, (uint) stats.Health);
                e.AddHostilityGroup(HostilityLayer.NeutralShootable);
                e.AddPhysicsDynamicBody(CollisionLayer.ExplosiveBarrel);
                e.AddDynamicCircleCollider(stats.ColliderRadius, stats.ColliderHeight);
                e.AddAimable();
                deleter.Delete(kvp.Key);
            }
        }
    }
}
