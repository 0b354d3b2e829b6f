/*
 * Merges a server state into the client's predicted timeline. Without a local state it adopts the
 * server state, and on the current tick it copies it in place. If the server matches local history
 * for the avatar, or was interpolated, it takes the server state with the player's own entities
 * from the current state. Otherwise it flags a wrong prediction and replays prediction from the
 * server tick.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Predictions;
using Aftermath.Common;
using Aftermath.Common.Match;
using Zenject;

namespace Aftermath.Client.GamePlay.Reconciliation
{
  public sealed class GameStateReconciliation : IGameStateReconciliation
  {
    private readonly GameStateHistory _localStateHistory;
    private readonly IGameStatePrediction _prediction;
    private readonly IGameStateComparer _gameStateComparer;
    private readonly IGameStateCopier _gameStateCopier;
    /// <summary>
    /// A single scratch state, created once from the factory and reused by every call.
    /// </summary>
    private readonly GameState _tempState;

    public GameStateReconciliation(GameStateHistory history,
      IGameStatePrediction prediction,
      IGameStateComparer gameStateComparer,
      IGameStateCopier gameStateCopier,
      IFactory<GameState> gameStateFactory)
    {
      _localStateHistory = history;
      _prediction = prediction;
      _gameStateComparer = gameStateComparer;
      _gameStateCopier = gameStateCopier;
      _tempState = gameStateFactory.Create();
    }

    GameState IGameStateReconciliation.Reconcile(int currentTick, ServerGameStateData serverStateData,
      GameState currentState,
      uint avatarId,
      out bool isWrongPrediction)
    {
      isWrongPrediction = false;
      if (serverStateData == null) return currentState;

      GameState serverState = serverStateData.GameState;
      if (currentState == null)
      {
        _tempState.Copy(serverState);
        // The copy takes the client tick instead of the server's time before it goes into history.
        _tempState.Time = currentTick;
        return _localStateHistory.Put(_tempState);
      }

      var serverStateTick = (int) serverState.Time;
      if (serverStateTick == currentTick)
      {
        currentState.Copy(serverState);
        return currentState;
      }

      GameState localState = _localStateHistory.Get((uint) serverStateTick);
      if (serverStateData.IsInterpolated || _gameStateComparer.IsSame(localState, serverState, avatarId))
      {
        _tempState.Copy(serverState);
        _gameStateCopier.CopyPlayerEntities(currentState, _tempState, avatarId);
        return _localStateHistory.Put(_tempState);
      }

      isWrongPrediction = true;

      _localStateHistory.Put(serverState);
      GameState replaySimState = _localStateHistory.Get((uint) serverState.Time);
      // One Predict runs per tick of the gap: server tick 100 and current tick 103 give three
      // steps.
      for (int i = serverStateTick; i < currentTick; i++)
      {
        replaySimState = _prediction.Predict(replaySimState);
      }

      return replaySimState;
    }
  }
}
