/*
 * Binary search over the first length entries of an ascending uint array.
 */
namespace Aftermath.Common.Extensions
{
    public static class ArrayExt
    {
        /// <summary>
        /// Returns the index of value, or the bitwise complement of its insertion point: searching
        /// 2, 4 and 6 for 5 ends with l at 2 and returns ~2, which is -3.
        /// </summary>
        public static int BinarySearch(this uint[] array, int length, uint value)
        {
            const int startIndex = 0;
            var l = startIndex;
            var r = startIndex + length - 1;
            while (l <= r)
            {
                var m = l + ((r - l) >> 1);
                var id = array[m];
                if (id == value)
                {
                    return m;
                }

                if (id < value)
                {
                    l = m + 1;
                }
                else
                {
                    r = m - 1;
                }
            }

            return ~l;
        }
    }
}
