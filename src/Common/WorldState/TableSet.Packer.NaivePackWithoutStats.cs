/*
 * Packs a TableSet into a BitPacker by calling the overload that takes a statistics reference.
 */
using Aftermath.Common.Packer;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {

            public void NaivePack(TableSet ts, BitPacker p, StringIntMap stringIntMap = null)
            {
                // Every call here passes the same dummyStat by reference.
                NaivePack(ts, p, ref dummyStat, stringIntMap);
            }
        }
    }
}
