/*
 * Spawns a barrier entity for each exploding grenade whose copied stats turn barrier mode on. The
 * barrier sits at the explosion point and takes the grenade's radius, damage reduction and owner.
 * Other grenade kinds are skipped, so the damage and healing explosion systems can handle the same
 * explosion.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.Grenades
{
    /// <summary>
    /// A barrier grenade leaves a barrier of its radius for its lifetime where it exploded.
    /// </summary>
    public sealed class GrenadeBarrierShieldExplosing : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kvp in gs.WorldState.GrenadeExplosing)
            {
                var stats = gs.WorldState.GrenadeStats[kvp.Key];
                if (stats == null || !stats.GrenadeBarrierMode)
                {
                    continue;
                }

                var barrier = gs.WorldState.CreateEntity();
                // The finish time is a tick count (lifetime seconds times Hz, truncated), while
                // the raw lifetime in seconds is passed alongside it.
                barrier.AddBarrierShield(stats.GrenadeExplosingRadius,
                    gs.Time + (int) (stats.GrenadeBarrierLifetime * GameState.Hz), stats.GrenadeBarrierLifetime,
                    stats.GrenadeBarrierDamageReduction, kvp.Value.Owner);
                barrier.AddTransform(kvp.Value.Position, 0f);
            }
        }
    }
}
