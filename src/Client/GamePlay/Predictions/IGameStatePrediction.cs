/*
 * Produces a predicted game state from the current one.
 */
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Predictions
{
    public interface IGameStatePrediction
    {
        GameState Predict(GameState currentGameState);
    }
}
