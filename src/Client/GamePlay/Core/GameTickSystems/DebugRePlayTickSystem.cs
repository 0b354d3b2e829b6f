/*
 * Replays previously saved processed states one per tick, starting at tick 1, by publishing them
 * to the local game state service in order.
 */
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Core.GameTickSystems;
using Aftermath.Common.Match;


using Zenject;

namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public class DebugReplayTickSystem : IGameTickSystem
    {
        private int _tick;

        private readonly ProcessedStateHistory _processedStateHistory;
        private readonly ILocalGameStateService _localGameStateService;

        /// <summary>
        /// Last data that was published; null until a saved tick is found.
        /// </summary>
        private ProcessedGameStateData _previousData;

        public DebugReplayTickSystem(ProcessedStateHistory processedStateHistory,
            ILocalGameStateService localGameStateService)

        {
            _processedStateHistory = processedStateHistory;
            _localGameStateService = localGameStateService;
        }
        public void Tick(GameTickData gameTickData)
        {
            _tick++;
            int lastSavedTick = _processedStateHistory.GetLastTick();
            // When the counter reaches the last saved tick it is stepped back, so playback holds
            // one tick below it.
            if (_tick == lastSavedTick)
            {
                _tick--;
            }

            ProcessedGameStateData data = _processedStateHistory.GetData(_tick);
            if (data != null)
            {
                _localGameStateService.Set(data);
                _previousData = data;
            }
            else
            {
                // Ticks without saved data republish the last data that was found.
                _localGameStateService.Set(_previousData);
            }
        }
    }
}
