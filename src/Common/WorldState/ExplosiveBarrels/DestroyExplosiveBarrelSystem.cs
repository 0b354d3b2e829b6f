/*
 * Handles each DestroyExplosiveBarrel mark. It removes the barrel's gameplay, physics and position
 * components, and files a respawn request when rule-book stats exist. The detonation system reads
 * these same marks, so it needs to run while they still exist.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.ExplosiveBarrels
{
    /// <summary>
    /// Removes exploded barrels and requests each again after its respawn time.
    /// </summary>
    public sealed class DestroyExplosiveBarrelSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.DestroyExplosiveBarrel);
            foreach (var id in gs.WorldState.DestroyExplosiveBarrel.ComponentIds)
            {
                var e = gs.WorldState[id];
                // Barrel entities share their id with their rule-book stats, so the entity id
                // looks up the stats directly.
                var stats = gs.RuleBook.ExplosiveBarrelStats[id];
                e.DelExplosiveBarrel();
                e.DelHealth();
                e.DelHostilityGroup();
                e.DelPhysicsDynamicBody();
                e.DelDynamicCircleCollider();
                e.DelAimable();
                e.DelTransform();
                // A barrel without stats is removed but never requested again.
                if (stats != null)
                {
                    // Example: a RespawnTime of 10 seconds with Hz of 20 makes the request due 200
                    // ticks from now.
                    e.AddRequestSpawnBarrel(gs.Time + (int) (stats.RespawnTime * GameState.Hz), id);
                }

                deleter.Delete(id);
            }
        }
    }
}
