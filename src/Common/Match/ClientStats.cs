/*
 * Keeps per-tick network and input statistics for one client in two parallel ring buffers indexed
 * by tick modulo 300. StartTick clears and seeds a slot, then AddSentBytes and AddReceivedBytes
 * accumulate into it.
 */
using WorldStateTableSet = Aftermath.Common.WorldState.TableSet;

namespace Aftermath.Common.Match
{
    public class ClientStats
    {
        public const int HistorySize = 300;
        public HistoricStats[] Historic = new HistoricStats[HistorySize];
        public WorldStateTableSet.Packer.Stats[] StateBits = new WorldStateTableSet.Packer.Stats[HistorySize];

        public struct HistoricStats
        {
            public int QueuedInputCount;
            public int ConfirmedTimeDiff;
            public int BytesSent;
            public int BytesReceived;
            public int BaseDelta;
        }

        /// <summary>
        /// Must precede the Add calls for the same tick, otherwise byte counts add onto values left
        /// from 300 ticks earlier; for example, ticks 5 and 305 share slot 5.
        /// </summary>
        public void StartTick(int time, int confirmedTimeDiff, int queuedInputCount)
        {
            int index = time % HistorySize;
            Historic[index] = new HistoricStats();
            Historic[index].ConfirmedTimeDiff = confirmedTimeDiff;
            Historic[index].QueuedInputCount = queuedInputCount;
            StateBits[index] = new WorldStateTableSet.Packer.Stats();
        }

        public void AddSentBytes(int time, int count, int delta)
        {
            int index = time % HistorySize;
            Historic[index].BytesSent += count;
            // Overwritten rather than summed, so the last send in a tick wins.
            Historic[index].BaseDelta = delta;
        }

        public void AddReceivedBytes(int time, int count)
        {
            int index = time % HistorySize;
            Historic[index].BytesReceived += count;
        }
    }
}
