/*
 * Holds a range of comparable values whose bounds the constructor puts in order. Contains honours
 * each end's open or closed type, while Clamp pulls values onto the bounds whatever their type.
 */
using System;

namespace Aftermath.Common.WorldState.AI.UtilityAI.Utils
{
    /// <summary>
    /// An interval between two bounds; each end is open or closed.
    /// </summary>
    public struct Interval<T> where T : IComparable<T>
    {
        public readonly T LowerBound;
        public readonly T UpperBound;
        public readonly IntervalType LowerBoundType;
        public readonly IntervalType UpperBoundType;

        public Interval(T lowerBound, T upperBound, IntervalType lowerBoundType = IntervalType.Closed,
            IntervalType upperBoundType = IntervalType.Closed)
        {
            // The bounds are kept in order whichever way round they are given.
            if (lowerBound.CompareTo(upperBound) > 0)
            {
                // Only the bounds are swapped, not their types: for Interval(5, 1, Open, Closed)
                // the lower end 1 is open and the upper end 5 is closed.
                LowerBound = upperBound;
                UpperBound = lowerBound;
            }
            else
            {
                LowerBound = lowerBound;
                UpperBound = upperBound;
            }

            LowerBoundType = lowerBoundType;
            UpperBoundType = upperBoundType;
        }

        public bool Contains(T value)
        {
            var lower = value.CompareTo(LowerBound);
            var upper = value.CompareTo(UpperBound);
            var aboveLower = LowerBoundType == IntervalType.Closed ? lower >= 0 : lower > 0;
            var belowUpper = UpperBoundType == IntervalType.Closed ? upper <= 0 : upper < 0;
            return aboveLower && belowUpper;
        }

        /// <summary>
        /// Clamp returns a bound even when that end is open, so with an open lower end at 0,
        /// Clamp(-1) gives 0, which Contains rejects.
        /// </summary>
        public T Clamp(T value)
        {
            if (value.CompareTo(LowerBound) < 0)
            {
                return LowerBound;
            }

            return value.CompareTo(UpperBound) > 0 ? UpperBound : value;
        }
    }
}
