/*
 * Keeps per-tick server timing and memory figures in a fixed 300-entry ring indexed by tick time.
 */
namespace Aftermath.Common.Match
{
    public class ServerStats
    {
        public const int HistorySize = 300;

        public HistoricStats[] Historic = new HistoricStats[HistorySize];

        /// <summary>
        /// Time 305 lands in slot 5 and overwrites what time 5 stored.
        /// </summary>
        public void AddTickInterval(int time, int μs, int usedMemoryKb)
        {
            int index = time % HistorySize;
            Historic[index].TickIntervalμs = μs;
            Historic[index].UsedMemoryKb = usedMemoryKb;
        }

        public struct HistoricStats
        {
            public int TickIntervalμs;
            public int UsedMemoryKb;
        }
    }
}
