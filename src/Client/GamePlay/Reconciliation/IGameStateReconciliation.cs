/*
 * Reconciles the client state at a tick with a server state, returns the state to use, and flags
 * wrong predictions.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Reconciliation
{
    public interface IGameStateReconciliation
    {
        GameState Reconcile(int currentTick, ServerGameStateData serverPredictedState, GameState currentState, 
            uint avatarId, out bool isWrongPrediction);
    }
}
