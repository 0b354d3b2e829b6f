/*
 * Heals allies from active healing pools. On whole-second ticks, counted back from each pool's
 * finish time, it scans every healable entity and creates a Heal entity for each living ally of
 * the pool's owner within the pool radius; HealSystem then applies those heals.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState.Healing
{
    /// <summary>
    /// Once a second a healing pool heals every living, healable ally of its owner standing in
    /// it by HealingPerSecond.
    /// </summary>
    public sealed class HealingPoolSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kvp in gs.WorldState.HealingPool)
            {
                var pool = kvp.Value;
                var centre = gs.WorldState.Transform[kvp.Key];
                // The modulo counts whole seconds back from the finish: with an Hz of 30 and a
                // finish at tick 300, heals happen at 270, 240 and so on, but not at 300 itself.
                if (centre == null || gs.Time >= pool.HealingFinishTime || (pool.HealingFinishTime - gs.Time) % GameState.Hz != 0)
                {
                    continue;
                }

                foreach (var id in gs.WorldState.Healable.ComponentIds)
                {
                    var target = gs.WorldState[id];
                    // A pool whose owner is gone heals nobody; friendship is checked by entity id,
                    // and position by a circle test around the pool centre.
                    if (target.IsDead() || target.Transform == null || pool.Owner == null
                        || !gs.AreFriendly(pool.Owner.Id, id) || !target.Transform.IsInCircle(centre.Position, pool.HealingRadius))
                    {
                        continue;
                    }

                    // HealingPerSecond is truncated to int; IsHealedOnce records that this pool
                    // has issued at least one heal.
                    gs.WorldState.CreateEntity().AddHeal((int) pool.HealingPerSecond, pool.Owner, target);
                    pool.IsHealedOnce = true;
                }
            }
        }
    }
}
