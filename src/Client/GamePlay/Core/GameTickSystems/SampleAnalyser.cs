/*
 * Classifies a batch of integer samples by their mean and variance against an ordered array of
 * ranges, moving between ranges with hysteresis. A batch whose variance exceeds the current
 * range's NoramlVariance resets both step counters. A mean inside the thresholds counts toward
 * advancing to the next index, which happens only after a run of quiet in-range batches. A mean
 * outside counts toward stepping back one index after a run of misses. Range.Data is an opaque
 * payload that callers read through CurrentRange.
 */
namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public sealed class SampleAnalyser
    {
        public sealed class Range
        {
            public float MinTreshold;
            public float MaxTreshold;
            public float NoramlVariance;
            public float DecreaseStepVariance;
            public int DecreaseStepsCount;
            public int IncreaseStepsCount;

            public object Data;
        }

        public struct AnalyseResult
        {
            public RelustType Type;
            public float Avrg;
            public float Variance;
            public float AvrgDelta;
        }

        public enum RelustType
        {
            AvrgInRange,
            VarainceAboveNormal,
            RangeDecreased,
            AvrgBelowTreshold,
            AvrgAboveTreshold,
        }

        /// <summary>
        /// Used as given; index 0 is the starting range, and the index never leaves 0..Length-1.
        /// </summary>
        private readonly Range[] _ranges;
        private int _currentRangeIndex;
        private int _stepToDecrease;
        private int _stepToIncrease;

        public SampleAnalyser(Range[] ranges)
        {
            this._ranges = ranges;
        }

        public Range CurrentRange
        {
            get { return _ranges[_currentRangeIndex]; }
        }

        public AnalyseResult Analyse(int[] samples)
        {
            SampleVariance.CalcAvrgAndSampleVariance(samples, out float avrg, out float variance);
            var result = new AnalyseResult {Avrg = avrg, Variance = variance};
            var range = _ranges[_currentRangeIndex];
            if (variance > range.NoramlVariance)
            {
                result.Type = RelustType.VarainceAboveNormal;
                _stepToDecrease = 0;
                _stepToIncrease = 0;
            }
            else
            {
                if (avrg >= range.MinTreshold && avrg <= range.MaxTreshold)
                {
                    result.Type = RelustType.AvrgInRange;
                    _stepToDecrease += 1;
                    _stepToIncrease = 0;
                    // Example: with DecreaseStepsCount 5, six consecutive in-range batches, each
                    // with variance below DecreaseStepVariance, are needed before the index
                    // advances. Any in-range batch with higher variance, or a batch above
                    // NoramlVariance, resets the count.
                    if (variance < range.DecreaseStepVariance)
                    {
                        if (_stepToDecrease > range.DecreaseStepsCount)
                        {
                            _stepToDecrease = 0;
                            // At the last range the counter still resets, but the type stays
                            // AvrgInRange.
                            if (_currentRangeIndex + 1 < _ranges.Length)
                            {
                                result.Type = RelustType.RangeDecreased;
                                _currentRangeIndex += 1;
                            }
                        }
                    }
                    else
                    {
                        _stepToDecrease = 0;
                    }
                }
                else
                {
                    _stepToIncrease += 1;
                    // Example: with IncreaseStepsCount 3, the fourth consecutive out-of-range
                    // batch steps back one index, never below 0. The range is then reloaded, so
                    // the delta below is measured against the new range's thresholds.
                    if (_stepToIncrease > range.IncreaseStepsCount)
                    {
                        _stepToDecrease = 0;
                        _stepToIncrease = 0;
                        if (_currentRangeIndex - 1 >= 0)
                        {
                            _currentRangeIndex -= 1;
                        }
                        range = _ranges[_currentRangeIndex];
                    }

                    // If the mean lies outside the old range but inside the newly selected one,
                    // neither branch matches. Type then stays at its default AvrgInRange and
                    // AvrgDelta is 0.
                    var delta = 0.0f;
                    if (avrg < range.MinTreshold)
                    {
                        delta = range.MinTreshold - avrg;
                        result.Type = RelustType.AvrgBelowTreshold;
                    }
                    if (avrg > range.MaxTreshold)
                    {
                        delta = avrg - range.MaxTreshold;
                        result.Type = RelustType.AvrgAboveTreshold;
                    }
                    result.AvrgDelta = delta;
                }
            }

            return result;
        }
    }
}
