/*
 * Counts how many bits are needed to hold an unsigned value, meaning the position of its highest
 * set bit plus one, found with a De Bruijn multiply and table lookup.
 */
namespace Aftermath.Common
{
    public static class BitMath
    {
        private static readonly int[] MultiplyDeBruijnBitPosition =
        {
            0, 9,  1,  10, 13, 21, 2,  29, 11, 14, 16, 18, 22, 25, 3, 30,
            8, 12, 20, 28, 15, 17, 24, 7,  19, 27, 23, 6,  26, 5,  4, 31
        };

        /// <summary>
        /// The shifts copy the highest set bit into every lower bit, so 5 (101) becomes 7 (111) and
        /// gives 3. Zero stays 0 and returns 1, the same as for 1.
        /// </summary>
        public static int CalcUsedBits(uint v)
        {
            v |= v >> 1;
            v |= v >> 2;
            v |= v >> 4;
            v |= v >> 8;
            v |= v >> 16;
            return MultiplyDeBruijnBitPosition[((v * 0x07C4ACDDU) >> 27)] + 1;
        }
    }
}
