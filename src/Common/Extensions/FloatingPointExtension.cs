/*
 * Compares floating point values by relative difference: the gap divided by the sum of the
 * magnitudes must fall below epsilon.
 */
using System;

namespace Aftermath.Common.Extensions
{
    public static class FloatingPointExtension
    {
        public const float DefaultCompareEpsilon = 0.000001f;

        public static bool NearlyEqual(this float a, float b, float epsilon = DefaultCompareEpsilon)
        {
            var absA = Math.Abs(a);
            var absB = Math.Abs(b);
            var diff = Math.Abs(a - b);
            // Both values 0 give 0/0, a NaN, which counts as equal. Comparing 1 with 1.0000001
            // gives about 5e-8, below the default 1e-6. A nonzero value against 0 gives 1, so with
            // the default epsilon only an exact 0 equals 0.
            var relative = diff / (absA + absB);
            return relative < epsilon || float.IsNaN(relative);
        }

        public static bool NearlyEqual(this double a, double b, double epsilon)
        {
            var absA = Math.Abs(a);
            var absB = Math.Abs(b);
            var diff = Math.Abs(a - b);
            var relative = diff / (absA + absB);
            return relative < epsilon || double.IsNaN(relative);
        }
    }
}
