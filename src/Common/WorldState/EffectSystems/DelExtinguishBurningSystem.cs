/*
 * Removes extinguish requests that the extinguish system has already acted on. A request raised
 * this tick stays until that system has had a pass at it.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.EffectSystems
{
    /// <summary>
    /// Drops the extinguish requests that have been carried out.
    /// </summary>
    public sealed class DelExtinguishBurningSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.ExtinguishBurning);
            foreach (var kvp in gs.WorldState.ExtinguishBurning)
            {
                // ExtinguishBurningSystem sets this flag after putting out the target's burns. A
                // fresh request without the flag is kept.
                if (kvp.Value.DeleteOnThisTick)
                {
                    deleter.Delete(kvp.Key);
                }
            }
        }
    }
}
