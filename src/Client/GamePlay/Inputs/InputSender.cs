/*
 * Bridges the game tick and the network. Each SendInputs call reads the current local tick and the
 * confirmed server state tick. It hands both, with the sampler, to the injected IInputSender,
 * which selects and packs the samples.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;

namespace Aftermath.Client.GamePlay.Inputs
{
    public sealed class InputSender
    {
        private readonly IInputSampler _inputSampler;
        private readonly IInputSender _inputSender;
        private readonly IGameTickService _gameTickService;
        private readonly GameStateDataReciver _gameStateDataReceiver;

        private float _currentTickTime;

        public InputSender(IInputSampler inputSampler, IInputSender inputSender, IGameTickService gameTickService,
            GameStateDataReciver gameStateDataReceiver)
        {
            _inputSampler = inputSampler;
            _inputSender = inputSender;
            _gameTickService = gameTickService;
            _gameStateDataReceiver = gameStateDataReceiver;
        }

        public void SendInputs()
        {
            var lastTick = _gameTickService.CurrentLocalTick;
            // The confirmed state is cast to int because that is the type of the sender's tick
            // parameter.
            var lastConfirmedTick = (int) _gameStateDataReceiver.ConfirmedState;
            _inputSender.SendInputs(lastConfirmedTick, lastTick, _inputSampler);
        }
    }
}
