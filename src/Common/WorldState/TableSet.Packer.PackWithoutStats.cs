/*
 * Gives Packer a Pack overload that takes no stat argument and forwards to the stat-taking
 * overload.
 */
using System.Runtime.CompilerServices;
using Aftermath.Common.Packer;
namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            public void Pack(TableSet ts, BitPacker p, StringIntMap stringIntMap = null)
            {
                // dummyStat stands in for the stat argument, and this method never reads it.
                Pack(ts, p, ref dummyStat, stringIntMap);
            }
        }
    }
}
