using Aftermath.Client.GamePlay.ECS;
using Aftermath.Client.GamePlay.Inputs;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Common;
using Aftermath.Common.Match;

namespace Aftermath.Client.GamePlay.Predictions
{
    /// <summary>
    /// Simulates one tick ahead of the given state the way the server does: the local player's input
    /// sampled for the state's tick is applied, time advances, then the client systems run. The result
    /// lives in the history slot of the new tick.
    /// </summary>
    public sealed class GameStatePrediction : IGameStatePrediction
    {
        private readonly GameStateHistory _history;
        private readonly IInputSampler _inputSampler;
        private readonly IEcsExecutor _ecsExecutor;
        private readonly IPlayerAvatarIdService _playerAvatarIdService;

        public GameStatePrediction(GameStateHistory history, IInputSampler inputSampler, IEcsExecutor ecsExecutor,
            IPlayerAvatarIdService playerAvatarIdService)
        {
            _history = history;
            _inputSampler = inputSampler;
            _ecsExecutor = ecsExecutor;
            _playerAvatarIdService = playerAvatarIdService;
        }

        public GameState Predict(GameState currentGameState)
        {
            // A catch-up tick can come before the first state is there.
            if (currentGameState == null) return null;

            var avatarId = _playerAvatarIdService.Get();
            var tick = currentGameState.Time;

            var predicted = _history.Get((uint) (tick + 1));
            predicted.Copy(currentGameState);

            // Only a sample marked for this very tick is applied; an older one in the same ring slot
            // would replay stale input. The server's states carry no input table, so the player's
            // input row is made here, as the server's match start makes one for every avatar.
            var sample = _inputSampler.GetSample(tick);
            var input = predicted.Input.CreateEntity(avatarId).AddInput();
            if (sample.PlayerSimulationTick == tick)
            {
                sample.CopyToComponent(input);
            }

            predicted.Time = tick + 1;
            _ecsExecutor.Execute(predicted, avatarId);
            predicted.WorldState.DeleteEmptyEntities();

            return predicted;
        }
    }
}
