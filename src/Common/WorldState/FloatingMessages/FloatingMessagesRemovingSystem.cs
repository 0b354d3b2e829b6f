/*
 * Removes floating messages once they are older than the life time set in the
 * FloatingMessagesConfig entry with id 1. If that entry is missing, the life time falls back to
 * one second's worth of ticks.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.FloatingMessages
{
    /// <summary>
    /// Removes floating messages older than the configured life time.
    /// </summary>
    public sealed class FloatingMessagesRemovingSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            // Only the entry with id 1 is read. Any other config entries have no effect here.
            var config = gs.RuleBook.FloatingMessagesConfig[1];
            // Example: a life time of 2.5 seconds with Hz of 20 gives 50 ticks. Fractions of a
            // tick are truncated.
            var lifeTicks = config != null ? (int) (config.LifeTimeInSeconds * GameState.Hz) : GameState.Hz;
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.FloatingMessage);
            foreach (var kvp in gs.WorldState.FloatingMessage)
            {
                if (gs.Time - kvp.Value.Time >= lifeTicks)
                {
                    deleter.Delete(kvp.Key);
                }
            }
        }
    }
}
