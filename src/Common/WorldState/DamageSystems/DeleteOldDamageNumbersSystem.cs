/*
 * Removes each damage number once GameState.Hz ticks have passed since it was created. Removal
 * goes through the deferred deleter while the number collection is iterated.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.DamageSystems
{
    /// <summary>
    /// Damage numbers live one second.
    /// </summary>
    public sealed class DeleteOldDamageNumbersSystem : ExecutableSystem
    {
        private const int LifeTicks = GameState.Hz;

        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.DamageNumber);
            foreach (var kvp in gs.WorldState.DamageNumber)
            {
                // CreatedTime is stored unsigned, so it is cast to int before subtracting from the
                // signed game time.
                if (gs.Time - (int) kvp.Value.CreatedTime >= LifeTicks)
                {
                    deleter.Delete(kvp.Key);
                }
            }
        }
    }
}
