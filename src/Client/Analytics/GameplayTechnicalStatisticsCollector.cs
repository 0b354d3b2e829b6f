/*
 * Collects per-tick network and performance samples during a battle and condenses them into one
 * GameplayTechnicalStatistics on request. TrackGameplayTick appends one value to each sample list
 * and updates the skipped-tick counters. The traffic, end type and controls methods write straight
 * into the statistics value. GetStatistics then fills in minima, maxima, averages and percentiles
 * from the lists. Nothing is cleared afterwards, so samples keep accumulating across calls on one
 * instance.
 */
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Debug;
using UnityEngine;

namespace Aftermath.Client.Analytics
{
    public sealed class GameplayTechnicalStatisticsCollector : IGameplayTechnicalStatisticsCollector
    {
        private readonly IFpsCounter _fpsCounter;

        private GameplayTechnicalStatistics _gameplayTechnicalStatistics;
        private int _skippedTicksCount;
        private int _maxSkippedTicks;
        private int _skippedInRow;

        /// <summary>
        /// An initial capacity of 9000 per list avoids regrowth until that many ticks are stored.
        /// </summary>
        private readonly List<int>   _interpolationBufferSize = new List<int>(9000);
        private readonly List<int>   _inputBufferSize         = new List<int>(9000);
        private readonly List<int>   _leadTime                = new List<int>(9000);
        private readonly List<int>   _fps                     = new List<int>(9000);
        private readonly List<float> _tickTime                = new List<float>(9000);
        private readonly List<int>   _possiblePing            = new List<int>(9000);
        /// <summary>
        /// Lengths of finished skipped-tick chains, used only for the skipped percentiles.
        /// </summary>
        private readonly List<int>   _skippedRows = new List<int>();

        public GameplayTechnicalStatisticsCollector(IFpsCounter fpsCounter)
        {
            _fpsCounter = fpsCounter;
        }

        public GameplayTechnicalStatistics GetStatistics(GameplayTechnicalStatistics.JoystickType controlEndType)
        {
            _gameplayTechnicalStatistics.ConnectionType = Application.internetReachability;

            // Without fps samples every list is empty, and Min, Max and Average would throw. Only
            // the connection type and values already written by the Track methods are returned;
            // ControlsEnd is then not taken from the argument and FpsPercentile is not built.
            if (_fps.Count == 0)
                return _gameplayTechnicalStatistics;

            _gameplayTechnicalStatistics.MinFps = _fps.Min();
            _gameplayTechnicalStatistics.AvrgFps = (int)System.Math.Round(_fps.Average());
            _gameplayTechnicalStatistics.MaxInputQueueSize = _inputBufferSize.Max();
            _gameplayTechnicalStatistics.AvrgInputQueueSize = (int)System.Math.Round(_inputBufferSize.Average());
            _gameplayTechnicalStatistics.MaxLeadTime = _leadTime.Max();
            _gameplayTechnicalStatistics.AvrgLeadTime = (int)System.Math.Round(_leadTime.Average());
            _gameplayTechnicalStatistics.MaxInterpolationBufferSize = _interpolationBufferSize.Max();
            _gameplayTechnicalStatistics.AvrgInterpolationBufferSize = (int)System.Math.Round(_interpolationBufferSize.Average());
            _gameplayTechnicalStatistics.MaxSimulationTickTime = _tickTime.Max();
            _gameplayTechnicalStatistics.AvrgSimulationTickTime = _tickTime.Average();
            _gameplayTechnicalStatistics.MaxPossiblePing = _possiblePing.Max();
            _gameplayTechnicalStatistics.AvrgPossiblePing = (int)System.Math.Round(_possiblePing.Average());
            _gameplayTechnicalStatistics.SkippedTicksCount = _skippedTicksCount;
            _gameplayTechnicalStatistics.MaxSkippedTicksInRow = _maxSkippedTicks;
            _gameplayTechnicalStatistics.ControlsEnd = controlEndType;

            if (_skippedRows.Count > 0)
            {

                // Each percentile index is the count times the fraction, truncated: with 7 chains
                // the 50th, 80th and 95th take sorted indices 3, 5 and 6. The clamp keeps the
                // index in range.
                _skippedRows.Sort();
                var indexBy50Percentile = (int)(_skippedRows.Count * 0.5);
                var indexBy80Percentile = (int)(_skippedRows.Count * 0.8);
                var indexBy95Percentile = (int)(_skippedRows.Count * 0.95);
                _gameplayTechnicalStatistics.Percentile50Skipped = _skippedRows[Mathf.Clamp(indexBy50Percentile, 0, _skippedRows.Count - 1)];
                _gameplayTechnicalStatistics.Percentile80Skipped = _skippedRows[Mathf.Clamp(indexBy80Percentile, 0, _skippedRows.Count - 1)];
                _gameplayTechnicalStatistics.Percentile95Skipped = _skippedRows[Mathf.Clamp(indexBy95Percentile, 0, _skippedRows.Count - 1)];
            }
            else
            {
                _gameplayTechnicalStatistics.Percentile50Skipped = 0;
                _gameplayTechnicalStatistics.Percentile80Skipped = 0;
                _gameplayTechnicalStatistics.Percentile95Skipped = 0;
            }
            
            //Подсчет фпс процентиль. Если там гдето +-2 будет это ок.
            _gameplayTechnicalStatistics.FpsPercentile = new List<int>();
            _fps.Sort();
            // Builds nineteen values for 10, 15 ... 100 percent. At 100 percent the index equals
            // Count, and the clamp turns it into the last, highest fps.
            for (int i = 10; i <= 100; i += 5)
            {
                float p = i / 100f;
                
                int idx = (int) (_fps.Count * p);
                
                var fps = _fps[Mathf.Clamp(idx, 0, _fps.Count - 1)];
                _gameplayTechnicalStatistics.FpsPercentile.Add(fps);
               
            }

            return _gameplayTechnicalStatistics;
        }

        public void InTrafficRecived(int size)
        {
            _gameplayTechnicalStatistics.InTraffic += size;
        }

        public void OutTrafficSended(int size)
        {
            _gameplayTechnicalStatistics.OutTraffic += size;
        }

        public void TrackGameplayTick(int interpolationBufferSize,
                                      int inputBufferSize,
                                      int leadTime,
                                      float tickTime,
                                      int skippedTickCount)
        {
            _interpolationBufferSize.Add(interpolationBufferSize);
            _inputBufferSize.Add(inputBufferSize);
            _leadTime.Add(leadTime);
            _fps.Add(Mathf.RoundToInt(_fpsCounter.Fps));
            _tickTime.Add(tickTime);
            // Possible ping is what lead time leaves after both buffers: lead 12, input 3 and
            // interpolation 4 give 5.
            _possiblePing.Add(leadTime - inputBufferSize - interpolationBufferSize);
            //если есть пропущенные тики мы стартанули цепочку, если тиков нет, а мы считаем текущую цепочку значит цепочка оборвалась добавляем результат в массив и сбрасывем данные
            if (skippedTickCount > 0)
            {
                // Counts ticks that had skips, and stores that tick's skip count as the open chain
                // value; the next tick without skips closes it into _skippedRows. Example: ticks
                // skipping 2, 3, 0 give _skippedTicksCount 2, a stored chain value 3 and
                // _maxSkippedTicks 3. A chain still open when GetStatistics runs is not in
                // _skippedRows.
                _skippedTicksCount++;
                _skippedInRow = skippedTickCount;
            }
            else if (_skippedInRow != 0)
            {
                _skippedRows.Add(_skippedInRow);
                _skippedInRow = 0;
            }
            // Tracks the largest skip count reported by any single tick.
            _maxSkippedTicks = Mathf.Max(_maxSkippedTicks, skippedTickCount);
        }

        public void TrackMatchEndType(GameplayTechnicalStatistics.EndType endType)
        {
            _gameplayTechnicalStatistics.GameEndType = endType;
        }

        public void TrackControlsStartType(GameplayTechnicalStatistics.JoystickType type)
        {
            _gameplayTechnicalStatistics.ControlsStart = type;
        }

        public void TrackControlsEndType(GameplayTechnicalStatistics.JoystickType type)
        {
            _gameplayTechnicalStatistics.ControlsEnd = type;
        }

        public void TrackControlsChange()
        {
            // Counts switches; JoystickSwitchTrackCommand increments it.
            _gameplayTechnicalStatistics.ControlsChange++;
        }
    }
}
