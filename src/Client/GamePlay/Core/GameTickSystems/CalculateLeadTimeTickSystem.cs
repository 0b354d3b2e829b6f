/*
 * Sets LeadTimeInTicks to how far the current local tick is ahead of the real server state at the
 * predicted tick; a local tick of 106 and a state tick of 100 give 6.
 */
namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public sealed class CalculateLeadTimeTickSystem : IGameTickSystem
    {
        private readonly IGameTickService _gameTickService;

        public CalculateLeadTimeTickSystem(IGameTickService gameTickService)
        {
            _gameTickService = gameTickService;
        }

        public void Tick(GameTickData gameTickData)
        {
            // Missing or interpolated data leaves the previous lead time in place.
            if (gameTickData.ServerDataForPredictedTick == null || gameTickData.ServerDataForPredictedTick.IsInterpolated)
            {
                return;
            }

            ServerGameStateData from = gameTickData.ServerDataForPredictedTick;
            int tick = from.GameState.Time;
            gameTickData.LeadTimeInTicks =  _gameTickService.CurrentLocalTick - tick;
        }
    }
}
