/*
 * Runs one tick as three fixed steps on the same GameTickData: input marking, then the time
 * update, then state prediction. Prediction therefore always runs after the tick service has been
 * advanced for this tick.
 */
using Aftermath.Client.Core;

namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public sealed class SimpleGameTickSystem : IGameTickSystem
    {
        private readonly MarkInputTickSystem _markInputTickSystem;
        private readonly UpdateTimeTickSystem _updateTimeTickSystem;
        private readonly PredictStateTickSystem _predictStateTickSystem;

        public SimpleGameTickSystem(MarkInputTickSystem markInputTickSystem, UpdateTimeTickSystem updateTimeTickSystem,
            PredictStateTickSystem predictStateTickSystem)
        {
            _markInputTickSystem = markInputTickSystem;
            _updateTimeTickSystem = updateTimeTickSystem;
            _predictStateTickSystem = predictStateTickSystem;
        }

        public void Tick(GameTickData gameTickData)
        {
            _markInputTickSystem.Tick(gameTickData);
            _updateTimeTickSystem.Tick(gameTickData);
            _predictStateTickSystem.Tick(gameTickData);
        }
    }
}
