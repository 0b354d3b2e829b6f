/*
 * Spawns a healing pool entity at the explosion point for each exploding grenade whose copied
 * stats turn heal mode on. The pool takes the grenade's radius, heal strength and owner.
 * HealingPoolSystem then heals from the pool, and HealingPoolDeleteSystem removes it once its
 * finish tick is reached.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.Grenades
{
    /// <summary>
    /// A healing grenade leaves a healing pool of its radius and strength for its lifetime.
    /// </summary>
    public sealed class GrenadeHealingPoolExplosingSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kvp in gs.WorldState.GrenadeExplosing)
            {
                var stats = gs.WorldState.GrenadeStats[kvp.Key];
                if (stats == null || !stats.GrenadeHealMode)
                {
                    continue;
                }

                var pool = gs.WorldState.CreateEntity();
                pool.AddHealingPool(stats.GrenadeExplosingRadius, gs.Time + (int) (stats.GrenadeHealLifetime * GameState.Hz),
                    stats.GrenadeHealLifetime, stats.GrenadeHealStrength, kvp.Value.Owner);
                pool.AddTransform(kvp.Value.Position, 0f);
            }
        }
    }
}
