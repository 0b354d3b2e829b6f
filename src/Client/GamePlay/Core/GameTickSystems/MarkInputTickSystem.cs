/*
 * Tags the current input sample with the visible server tick, which GameLoop refreshes before each
 * pass, and with the tick service's current local tick.
 */
using Aftermath.Client.GamePlay.Inputs;
using Aftermath.Client.Services;

namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public sealed class MarkInputTickSystem : IGameTickSystem
    {
        private readonly IGameTickService _gameTickService;
        private readonly IInputSampler _inputSampler;

        public MarkInputTickSystem(IGameTickService gameTickService, IInputSampler inputSampler)
        {
            _gameTickService = gameTickService;
            _inputSampler = inputSampler;
        }

        public void Tick(GameTickData gameTickData)
        {
            _inputSampler.MarkSample(gameTickData.VisibleServerTick, _gameTickService.CurrentLocalTick);
        }
    }
}
