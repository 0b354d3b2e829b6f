/*
 * Keeps the client's buffer of server states at a target depth. It collects
 * gameTickData.ServerBufferTickDifference once per tick into a 30-slot array, and every 30th tick
 * analyses the batch against three ranges whose Data is the buffer delay (3, 2 or 1 ticks). The
 * result is turned into flags on GameTickData: request an extra tick, skip a processing tick, or,
 * for a large drift, re-initialise server time and drop the processing state.
 */
namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public sealed class SynchronizeTimeTickSystem : IGameTickSystem
    {
        private readonly IGameTickService _gameTickService;

        /// <summary>
        /// Starts at 3 and takes the current range's Data after each analysis that changes or
        /// misses the range. It is the offset subtracted from the last received server time on a
        /// reset.
        /// </summary>
        private int _bufferDelay;
        private readonly SampleAnalyser _sampleAnalyser;

        public SynchronizeTimeTickSystem(IGameTickService gameTickService)
        {
            _gameTickService = gameTickService;
            _bufferDelay = InitialBufferDelay;
            _sampleAnalyser = new SampleAnalyser(new[]
            {
                new SampleAnalyser.Range()
                {
                    DecreaseStepVariance = 0.3f, NoramlVariance = 0.8f, 
                    MinTreshold = 2f, MaxTreshold = 4f, Data = 3,
                    DecreaseStepsCount = 5, IncreaseStepsCount = 3
                },
                new SampleAnalyser.Range()
                {
                    DecreaseStepVariance = 0.3f, NoramlVariance = 0.8f, 
                    MinTreshold = 1f, MaxTreshold = 3f, Data = 2,
                    DecreaseStepsCount = 5, IncreaseStepsCount = 3
                },
                new SampleAnalyser.Range()
                {
                    DecreaseStepVariance = 0.3f, NoramlVariance = 0.8f, 
                    MinTreshold = 0f, MaxTreshold = 1.2f, Data = 1, 
                    DecreaseStepsCount = 5, IncreaseStepsCount = 3
                },
            });
        }

        private const int InitialBufferDelay = 3;
        private const int TicksToSync = 30;
        /// <summary>
        /// One slot is filled per tick and the index wraps every TicksToSync ticks, so each
        /// analysis sees exactly 30 fresh samples.
        /// </summary>
        private readonly int[] _stateDiff = new int[TicksToSync];
        private int _currTick = 0;

        public void Tick(GameTickData gameTickData)
        {
            _stateDiff[_currTick] = gameTickData.ServerBufferTickDifference;
            _currTick += 1;

            if (_currTick % TicksToSync == 0)
            {
                _currTick = 0;
                SampleVariance.CalcAvrgAndSampleVariance(_stateDiff, out var avrg, out var variance);

                var result = _sampleAnalyser.Analyse(_stateDiff);
                // The analyser has moved to the next range, whose Data is smaller, so the delay
                // shrinks and one additional tick is requested. Example: after six quiet batches
                // averaging 3 in the first range, the delay becomes 2.
                if (result.Type == SampleAnalyser.RelustType.RangeDecreased)
                {
                    _bufferDelay = (int) _sampleAnalyser.CurrentRange.Data;
                    gameTickData.MakeAdditionalTick = true;
                }
                var shouldReset = false;
                if (result.Type == SampleAnalyser.RelustType.AvrgBelowTreshold)
                {
                    _bufferDelay = (int)_sampleAnalyser.CurrentRange.Data;
                    // Example: in the 1..3 range, a mean of 0.5 is 0.5 below, so one processing
                    // tick is skipped; a mean of -1.5 is 2.5 below and forces a reset.
                    if (result.AvrgDelta <= 2)
                    {
                        gameTickData.SkipProcessingTick = true;
                    }
                    else
                    {
                        shouldReset = true;
                    }
                }
                if (result.Type == SampleAnalyser.RelustType.AvrgAboveTreshold)
                {
                    _bufferDelay = (int)_sampleAnalyser.CurrentRange.Data;
                    if (result.AvrgDelta <= 2)
                    {
                        gameTickData.MakeAdditionalTick = true;
                    }
                    else
                    {
                        shouldReset = true;
                    }
                }

                // A reset re-seeds server time at the last received state's time minus the buffer
                // delay, clears the processing state and asks for the tick timer to restart.
                if (shouldReset)
                {
                    _gameTickService.InitServerTime(gameTickData.LastRecivedStateData.GameState.Time - _bufferDelay);
                    gameTickData.ProcessingState = null;
                    gameTickData.ResetTickTime = true;
                }
            }
        }
    }
}
