/*
 * Produces deterministic pseudo-random numbers whose whole state lives in the passed Random
 * object, so equal S0 and S1 values reproduce the same sequence. Next performs one xoroshiro128+
 * step, and the other methods derive ints, bools, floats and a polar-method sample from its
 * output.
 */
namespace Aftermath.Common.WorldState
{
    using System.Runtime.CompilerServices;

    public static class RandomGenerator
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static uint Next(Random state)
        {
            ulong s0 = state.S0, s1 = state.S1;
            // The sum is taken from the state before it advances, and only its low 32 bits are
            // returned.
            ulong result = s0 + s1;
            s1 ^= s0;
            state.S0 = RotateLeft(s0, 55) ^ s1 ^ (s1 << 14); // a, b
            state.S1 = RotateLeft(s1, 36); // c 
            return (uint) result;
        }

        /// <summary>
        /// Shifting right once clears the sign bit before the cast, so a positive max gives a
        /// result from 0 to max-1; a max of 0 throws DivideByZeroException.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int NextInt(Random state, int max) => (int)(Next(state) >> 1) % max;

        /// <summary>
        /// True when the top bit of the output is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool NextBool(Random state) => (int)(Next(state)) < 0;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float NextFloat(Random state) => Next(state) / (uint.MaxValue + 1.0f);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float NextGaussian(Random state)
        {
            float v1, v2, s;
            // Draws pairs of floats until their squared length is below 1, then scales v1 by
            // sqrt(-2 ln s / s); v2 is not returned.
            do
            {
                v1 = NextFloat(state);
                v2 = NextFloat(state);
                s = v1 * v1 + v2 * v2;
            }
            while (s >= 1.0f);
            s = (float)(System.Math.Sqrt((-2.0 * System.Math.Log(s)) / s));

            float gauss;
            gauss = v1 * s;

            return gauss;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static ulong RotateLeft(ulong x, int k) => (x << k) | (x >> (64 - k));
    }
}
