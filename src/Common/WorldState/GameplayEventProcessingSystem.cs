using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Shows each gameplay event as a floating message over its initiator and consumes it.
    /// </summary>
    public sealed class GameplayEventProcessingSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.GameplayEvent);
            foreach (var kvp in gs.WorldState.GameplayEvent)
            {
                if (kvp.Value.Initiator != null)
                {
                    gs.WorldState.CreateEntity().AddFloatingMessage(kvp.Value.Initiator, kvp.Value.Type, gs.Time);
                }

                deleter.Delete(kvp.Key);
            }
        }
    }
}
