/*
 * Runs each tick. A barrier is removed on the first tick at or after its BarrierFinishTime, losing
 * its transform as well as its shield component.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.Barriers
{
    /// <summary>
    /// Removes barriers whose lifetime is over.
    /// </summary>
    public sealed class BarrierDestroySystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.BarrierShield);
            foreach (var kvp in gs.WorldState.BarrierShield)
            {
                if (gs.Time >= kvp.Value.BarrierFinishTime)
                {
                    gs.WorldState[kvp.Key].DelTransform();
                    deleter.Delete(kvp.Key);
                }
            }
        }
    }
}
