/*
 * Clears expired ghost ability locks: each tick it compares the game time with every lock's
 * EndTime and hands each finished lock to a deleter taken from the deferred pools.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Lifts the ghost's lock when its time is over.
    /// </summary>
    public sealed class GhostAbilityLockSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.GhostAbilityLock);
            foreach (var kvp in gs.WorldState.GhostAbilityLock)
            {
                if (gs.Time >= kvp.Value.EndTime)
                {
                    deleter.Delete(kvp.Key);
                }
            }
        }
    }
}
