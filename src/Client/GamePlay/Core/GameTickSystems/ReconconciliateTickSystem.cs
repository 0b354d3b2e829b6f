/*
 * Once per game tick, hands the current local tick, the server data for the predicted tick, the
 * state being processed and the player's avatar id to the reconciliation service. It replaces
 * gameTickData.ProcessingState with the state the service returns. The service also sets
 * gameTickData.IsWrongPrediction through the out argument.
 */
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Reconciliation;

namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public sealed class ReconconciliateTickSystem : IGameTickSystem
    {
        private readonly IGameTickService _gameTickService;
        private readonly IGameStateReconciliation _reconciliation;
        private readonly IPlayerAvatarIdService _avatarIdService;

        public ReconconciliateTickSystem(IGameTickService gameTickService, IGameStateReconciliation reconciliation, IPlayerAvatarIdService avatarIdService)
        {
            _gameTickService = gameTickService;
            _reconciliation = reconciliation;
            _avatarIdService = avatarIdService;
        }

        public void Tick(GameTickData gameTickData)
        {
            var processingState = gameTickData.ProcessingState;
            var avatarId = _avatarIdService.Get();
            gameTickData.ProcessingState = _reconciliation.Reconcile(_gameTickService.CurrentLocalTick, gameTickData.ServerDataForPredictedTick, processingState, avatarId, out gameTickData.IsWrongPrediction);
        }
    }
}
