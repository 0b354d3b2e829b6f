/*
 * Disconnects from the game server when the world stays frozen or latency stays high. It counts
 * consecutive ticks without server data for the predicted tick, and consecutive ticks whose
 * RealGameTimeShift exceeds 30. Each count is checked against a limit given in seconds and
 * converted at 30 ticks per second.
 */
using Aftermath.Client.Services.Network.Gameplay;
using Zenject;

namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public sealed class ForceDisconnectTickSystem : IGameTickSystem
    {
        private readonly IGameplayConnection _gameplayConnection;
        private readonly float _timeToForceDisconnectWithSkips;
        private readonly float _timeToForceDisconnectWithHighLatency;

        private float _timeHaveHighLatency = 0;
        
        public ForceDisconnectTickSystem(IGameplayConnection gameplayConnection,
            [Inject(Id = "WithSkips")] float timeToForceDisconnectWithSkips,
            [Inject(Id = "WithHighLatency")] float timeToForceDisconnectWithHighLatency)
        {
            _gameplayConnection = gameplayConnection;
            _timeToForceDisconnectWithSkips = timeToForceDisconnectWithSkips;  
            _timeToForceDisconnectWithHighLatency = timeToForceDisconnectWithHighLatency * 30; // to ticks
            _timeHaveHighLatency = 0;
        }

        public void Tick(GameTickData gameTickData)
        {
            // Interpolated data counts as present here; only a null entry adds to the count.
            gameTickData.SkippedTickCount = (gameTickData.ServerDataForPredictedTick == null) ?
                gameTickData.SkippedTickCount + 1 : 0;

            // The equality test fires once, on the tick the count reaches the limit; 2 seconds
            // gives 60 ticks.
            if (gameTickData.SkippedTickCount == (int)((float)_timeToForceDisconnectWithSkips * 30))
            {
                OnWorldFrozen();
            }

            if ( gameTickData.RealGameTimeShift > 30 )
            {
                _timeHaveHighLatency++;
                if (_timeHaveHighLatency >= _timeToForceDisconnectWithHighLatency)
                {
                    OnLatencyHigherPick();
                }

            } else
            {
                _timeHaveHighLatency = 0;
            }
        }

        private void OnWorldFrozen()
        {
            _gameplayConnection.Disconnect();
        }

        private void OnLatencyHigherPick()
        {
            // The counter is reset before disconnecting, so a later disconnect needs another full
            // run of high-latency ticks.
            _timeHaveHighLatency = 0;
            _gameplayConnection.Disconnect();
        }
    }
}
