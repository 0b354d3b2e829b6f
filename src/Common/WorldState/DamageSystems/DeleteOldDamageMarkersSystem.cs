/*
 * Removes each damage marker once GameState.Hz ticks have passed since the hit it records. Removal
 * goes through the deferred deleter, not through the marker collection that is being iterated.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.DamageSystems
{
    /// <summary>
    /// Damage markers (who hit whom) live one second.
    /// </summary>
    public sealed class DeleteOldDamageMarkersSystem : ExecutableSystem
    {
        private const int LifeTicks = GameState.Hz;

        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.DamageMarker);
            foreach (var kvp in gs.WorldState.DamageMarker)
            {
                // With Hz of 20, a marker made at tick 100 is removed on tick 120 or on the first
                // tick after that.
                if (gs.Time - kvp.Value.Time >= LifeTicks)
                {
                    deleter.Delete(kvp.Key);
                }
            }
        }
    }
}
