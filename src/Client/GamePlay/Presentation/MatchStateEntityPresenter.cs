/*
 * Each Update reads match config entry 1 from the rule book and turns its countdown and duration
 * from seconds into ticks with GameState.Hz. It measures the state's tick time against these to
 * get the seconds left. The same GameplayModel instance is then passed to the timer view model and
 * dispatched through the updated action. Nothing changes until the config is present, and Create,
 * Destroy and Dispose do nothing.
 */
using System;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Presentation
{
    /// <summary>
    /// Fills the gameplay model from the match clock and the local player's life: the start
    /// countdown, the match length and the time left (seconds), and whether the player is alive;
    /// then passes it to the HUD and the match timer.
    /// </summary>
    public sealed class MatchStateEntityPresenter : IEntityPresenter
    {
        private const uint MatchConfigId = 1;

        private readonly GameplayModel _gameplayModel;
        private readonly MatchTimerViewModel _matchTimerViewModel;
        private readonly IGameplayModelUpdatedAction _gameplayModelUpdatedAction;
        private readonly IPlayerAvatarIdService _avatarIdService;

        public MatchStateEntityPresenter(GameplayModel gameplayModel, MatchTimerViewModel matchTimerViewModel,
            IGameplayModelUpdatedAction gameplayModelUpdatedAction, IPlayerAvatarIdService avatarIdService)
        {
            _gameplayModel = gameplayModel;
            _matchTimerViewModel = matchTimerViewModel;
            _gameplayModelUpdatedAction = gameplayModelUpdatedAction;
            _avatarIdService = avatarIdService;
        }

        public void Create(ProcessedGameStateData stateData)
        {
        }

        public void Update(ProcessedGameStateData stateData)
        {
            var state = stateData.ProcessedState;
            var matchConfig = state.RuleBook.MatchConfig[MatchConfigId];
            // Without the config the model keeps whatever values it last had.
            if (matchConfig == null)
                return;

            var countdownTicks = matchConfig.CountdownSeconds * GameState.Hz;
            var endTick = countdownTicks + matchConfig.DurationSeconds * GameState.Hz;

            _gameplayModel.MatchDuration = matchConfig.DurationSeconds;
            // If Hz were 30, a 3 s countdown would be 90 ticks; at tick 60 the 30 ticks left are
            // converted by TickDurationSec, and from tick 90 on the countdown stays 0.
            _gameplayModel.StartCountdown = Math.Max(0, countdownTicks - state.Time) * GameState.TickDurationSec;
            var timeLeft = Math.Max(0, endTick - state.Time) * GameState.TickDurationSec;
            // During the countdown, endTick minus Time is larger than the duration, so this clamp
            // holds the display at the full match length until play starts.
            _gameplayModel.MatchTimeLeft = Math.Min(timeLeft, matchConfig.DurationSeconds);
            _gameplayModel.IsPlayerAlive = state.WorldState.Health[_avatarIdService.Get()] != null;

            _matchTimerViewModel.UpdateModel(_gameplayModel);
            _gameplayModelUpdatedAction.Dispatch(_gameplayModel);
        }

        public void Destroy(ProcessedGameStateData stateData)
        {
        }

        public void Dispose()
        {
        }
    }
}
