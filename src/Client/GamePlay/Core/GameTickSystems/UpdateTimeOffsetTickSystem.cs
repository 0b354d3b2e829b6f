/*
 * Adjusts the tick service's GameTickShift so that the number of client inputs the server holds
 * ahead of its simulated tick stays inside the current analyser range. Each usable server state
 * adds LastReceivedInput minus the state's time to a 16-slot buffer, and a full buffer is
 * analysed. When the mean is outside the range, the shift moves by the delta rounded up and
 * clamped to 1..30. The local state history is then filled over the skipped or repeated ticks with
 * copies of the state at the old local tick. After an adjustment, samples are ignored until server
 * time reaches the new local tick.
 */
using System;
using UnityEngine;
using Aftermath.Client.GamePlay.Inputs;
using Aftermath.Common;
using Aftermath.Common.Match;

namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public sealed class UpdateTimeOffsetTickSystem : IGameTickSystem
    {
        /// <summary>
        /// Upper bound for GameTickShift; together with MinTickOffset it forms the clamp range.
        /// </summary>
        public const int MaxTickOffset = 30;
        private const int TicksToSync = 16;
        private const int MinTickOffset = 1;

        private readonly int[] _inputBufferDeltas;
        private int _currentBufferIndex;

        private readonly IGameTickService _gameTickService;
        private readonly GameStateHistory _gameStateHistory;
        private readonly IInputSampler _inputSampler;

        /// <summary>
        /// Set after each adjustment to the local tick at that moment; server states with an
        /// earlier time are not sampled.
        /// </summary>
        private int _waitForTick;

        private readonly SampleAnalyser _sampleAnalyser;
        
        public UpdateTimeOffsetTickSystem(IGameTickService gameTickService, GameStateHistory gameStateHistory,
            IInputSampler inputSampler)
        {
            _gameTickService = gameTickService;
            _gameStateHistory = gameStateHistory;
            _inputSampler = inputSampler;

            _inputBufferDeltas = new int[TicksToSync];
            _sampleAnalyser = new SampleAnalyser(new []
            {
                new SampleAnalyser.Range()
                {
                    DecreaseStepVariance = 0.3f, NoramlVariance = 0.8f, 
                    MinTreshold = 1.5f, MaxTreshold = 3.5f,
                    DecreaseStepsCount = 10, IncreaseStepsCount = 5
                },
                new SampleAnalyser.Range()
                {
                    DecreaseStepVariance = 0.3f, NoramlVariance = 0.8f, 
                    MinTreshold = 0.5f, MaxTreshold = 2.5f, 
                    DecreaseStepsCount = 10, IncreaseStepsCount = 5
                },
                new SampleAnalyser.Range()
                {
                    DecreaseStepVariance = 0.3f, NoramlVariance = 0.8f, 
                    MinTreshold = 0.5f, MaxTreshold = 1.3f, 
                    DecreaseStepsCount = 10, IncreaseStepsCount = 5
                },
            });
        }

        public void Tick(GameTickData gameTickData)
        {
            var serverGameState = gameTickData.LastRecivedStateData;
            // Also skips states for which the server has reported no input yet, that is a
            // LastReceivedInput of 0 or below.
            if (serverGameState.GameState.Time < _waitForTick || serverGameState.LastReceivedInput <= 0)
            {
                return;
            }

            var realInput = serverGameState.LastReceivedInput;
            var realTick = serverGameState.GameState.Time;
            // Example: a server state at tick 100 with inputs received up to 103 gives a queue
            // size of 3.
            var inputsQueueSize = realInput - realTick;
            gameTickData.InputQueueSize = inputsQueueSize;
            _inputBufferDeltas[_currentBufferIndex] = inputsQueueSize;
            _currentBufferIndex += 1;

            // Only the below and above results act here; RangeDecreased and AvrgInRange change
            // nothing in this system.
            if (_currentBufferIndex >= TicksToSync)
            {
                _currentBufferIndex = 0;
                var analRes = _sampleAnalyser.Analyse(_inputBufferDeltas);
                if (analRes.Type == SampleAnalyser.RelustType.AvrgAboveTreshold ||
                    analRes.Type == SampleAnalyser.RelustType.AvrgBelowTreshold)
                {
                    // localTick is read before GameTickShift changes; CurrentLocalTick is read
                    // again after the change, and the two give the span of ticks to fill.
                    var localTick = _gameTickService.CurrentLocalTick;
                    var currentState = _gameStateHistory.Get((uint) localTick);

                    int startFill = 0;
                    int endFill = 0;
                    // A mean below the range raises the shift. Example: shift 5 and delta 0.4 give
                    // ceiling 1 and shift 6, and ticks from the old local tick plus 1 through the
                    // new CurrentLocalTick are filled.
                    if (analRes.Type == SampleAnalyser.RelustType.AvrgBelowTreshold)
                    {
                        var value = (int) Math.Ceiling(analRes.AvrgDelta);
                        // RealGameTimeShift keeps the unclamped value, while the service receives
                        // the clamped one.
                        gameTickData.RealGameTimeShift =  _gameTickService.GameTickShift + value;
                        var clampedTickTime = Mathf.Clamp(gameTickData.RealGameTimeShift, MinTickOffset, MaxTickOffset);
                        _gameTickService.GameTickShift = clampedTickTime;
                        startFill = localTick + 1;
                        endFill = _gameTickService.CurrentLocalTick;
                    }

                    // A mean above the range lowers the shift, and the fill runs from the new
                    // CurrentLocalTick up to the old local tick minus 1.
                    if (analRes.Type == SampleAnalyser.RelustType.AvrgAboveTreshold)
                    {
                        var value = (int) Math.Ceiling(analRes.AvrgDelta);
                        gameTickData.RealGameTimeShift =  _gameTickService.GameTickShift - value;
                        var clampedTickTime = Mathf.Clamp(gameTickData.RealGameTimeShift, MinTickOffset, MaxTickOffset);
                        _gameTickService.GameTickShift = clampedTickTime;
                        startFill = _gameTickService.CurrentLocalTick;
                        endFill = localTick - 1;
                    }

                    GameState fillState = null;
                    // Each tick in the span gets a copy of the state stored for the old local
                    // tick, with its Time set to that tick. When the span is empty, for example
                    // because clamping left the shift unchanged, the loop does not run and
                    // fillState stays null.
                    for (var i = startFill; i <= endFill; i++)
                    {
                        fillState = _gameStateHistory.Get((uint) i);
                        fillState.Copy(currentState);
                        fillState.Time = i;
                        _gameStateHistory.Put(fillState);
                    }

                    // The processing state becomes the last filled tick's state, or null if
                    // nothing was filled.
                    gameTickData.ProcessingState = fillState;

                    _waitForTick = _gameTickService.CurrentLocalTick;
                }
            }
        }
    }
}
