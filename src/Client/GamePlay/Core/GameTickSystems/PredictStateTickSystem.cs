/*
 * Replaces ProcessingState with the prediction's result for it, so any system that reads
 * ProcessingState afterwards gets the predicted state.
 */
using Aftermath.Client.GamePlay.Predictions;

namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public sealed class PredictStateTickSystem : IGameTickSystem
    {
        private readonly IGameStatePrediction _prediction;

        public PredictStateTickSystem(IGameStatePrediction prediction)
        {
            _prediction = prediction;
        }

        public void Tick(GameTickData gameTickData)
        {
            gameTickData.ProcessingState = _prediction.Predict(gameTickData.ProcessingState);
        }
    }
}
