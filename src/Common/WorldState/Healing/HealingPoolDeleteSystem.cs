/*
 * Removes each healing pool whose finish tick has been reached. It strips the pool entity's
 * transform and queues the pool component for deletion, using the same time test under which
 * HealingPoolSystem stops healing.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.Healing
{
    /// <summary>
    /// Removes healing pools whose lifetime is over.
    /// </summary>
    public sealed class HealingPoolDeleteSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.HealingPool);
            foreach (var kvp in gs.WorldState.HealingPool)
            {
                if (gs.Time >= kvp.Value.HealingFinishTime)
                {
                    gs.WorldState[kvp.Key].DelTransform();
                    deleter.Delete(kvp.Key);
                }
            }
        }
    }
}
