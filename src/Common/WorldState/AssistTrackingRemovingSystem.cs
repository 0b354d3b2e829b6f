using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// A hit counts towards an assist for ten seconds, and not after its target died.
    /// </summary>
    public sealed class AssistTrackingRemovingSystem : ExecutableSystem
    {
        private const int AssistWindowTicks = 10 * GameState.Hz;

        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.AssistTracking);
            foreach (var kvp in gs.WorldState.AssistTracking)
            {
                if (gs.Time - kvp.Value.Time >= AssistWindowTicks || kvp.Value.Target.Health == null)
                {
                    deleter.Delete(kvp.Key);
                }
            }
        }
    }
}
