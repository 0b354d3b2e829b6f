/*
 * Publishes the result of a processed tick. Fields of the shared GameTickData are copied into one
 * reused ProcessedGameStateData, and world health for the local avatar is copied from the newest
 * received server state into the processed state. The result goes to the local game state service,
 * and timing statistics are reported.
 */
using Aftermath.Client.GamePlay.Predictions;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Common;
using Aftermath.Client.Analytics;

namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public sealed class ApplyGameStateTickSystem : IGameTickSystem
    {
        private readonly ILocalGameStateService _localGameStateService;
        private readonly IGameStateDataBuffer _serverStates;

        private readonly IGameStateCopier _gameStateCopier;

        private readonly IPlayerAvatarIdService _playerAvatar;

        private readonly IGameplayTechnicalStatisticsCollector _gameplayTechnicalStatisticsCollector;

        /// <summary>
        /// Reused every tick, so the local game state service receives the same instance each time,
        /// and fields not rewritten keep earlier values.
        /// </summary>
        private readonly ProcessedGameStateData _processedGameStateData = new ProcessedGameStateData();

        public ApplyGameStateTickSystem(
            ILocalGameStateService localGameStateService,
            IGameStateDataBuffer serverStates,
            IGameStateCopier gameStateCopier,
            IPlayerAvatarIdService playerAvatar,

            IGameplayTechnicalStatisticsCollector gameplayTechnicalStatisticsCollector

            )
        {
            _localGameStateService = localGameStateService;
            _serverStates = serverStates;
            _gameStateCopier = gameStateCopier;
            _playerAvatar = playerAvatar;
            _gameplayTechnicalStatisticsCollector = gameplayTechnicalStatisticsCollector;
        }

        public void Tick(GameTickData gameTickData)
        {
            _processedGameStateData.LastReceivedInput = gameTickData.LastRecivedStateData.LastReceivedInput;
            _processedGameStateData.ProcessedState = gameTickData.ProcessingState;
            _processedGameStateData.LeadTimeInTicks = gameTickData.LeadTimeInTicks;
            _processedGameStateData.IsWrongPrediction = gameTickData.IsWrongPrediction;
            _processedGameStateData.GameLoopTickDuration = gameTickData.GameLoopTickDuration;

            // True when the predicted tick has no server state or only an interpolated one.
            _processedGameStateData.IsEmptyServerStateForTick = (gameTickData.ServerDataForPredictedTick == null) || (gameTickData.ServerDataForPredictedTick.IsInterpolated);

            _processedGameStateData.TickDifferenceServerPredictedState = gameTickData.ServerBufferTickDifference;
            _processedGameStateData.SkippedTickCount = gameTickData.SkippedTickCount;

            // When server data is missing, RenderedWorldTime keeps the value from an earlier tick.
            if (gameTickData.ServerDataForPredictedTick != null)
            {
                _processedGameStateData.RenderedWorldTime = gameTickData.ServerDataForPredictedTick.GameState.Time;
            }

            GameState serverTick = _serverStates.GetLast().GameState;
            // Health comes from the newest received state, not from the state at the predicted
            // tick.
            _gameStateCopier.CopyWorldHealth(serverTick, _processedGameStateData.ProcessedState, _playerAvatar.Get());

            _localGameStateService.Set(_processedGameStateData);

            // Tick counts become milliseconds at 1000/30 per tick, so a difference of 6 ticks is
            // reported as 200 ms; the int cast drops fractions.
            _gameplayTechnicalStatisticsCollector.TrackGameplayTick(
                    (int)(gameTickData.ServerBufferTickDifference * (1000f / 30)),
                    (int)(gameTickData.InputQueueSize * (1000f / 30)),
                    (int)(gameTickData.LeadTimeInTicks * (1000f / 30)),
                    gameTickData.GameLoopTickDuration,
                    gameTickData.SkippedTickCount);
        }
    }
}
