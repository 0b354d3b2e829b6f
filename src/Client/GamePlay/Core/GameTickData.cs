/*
 * Shared per-tick data that GameLoop hands to every tick system; the systems pass values to each
 * other through its fields, and its three control flags steer GameLoop's pass.
 */
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Core
{
    public sealed class GameTickData
    {
        public int VisibleServerTick;

        public GameState ProcessingState;
        public ServerGameStateData ServerDataForPredictedTick;
        public ServerGameStateData LastRecivedStateData;

        public bool SkipProcessingTick;
        public bool MakeAdditionalTick;
        public bool ResetTickTime;

        public int SkippedTickCount;
        public int LeadTimeInTicks;
        public int RealGameTimeShift;

        public bool IsWrongPrediction;

        public float GameLoopTickDuration;

        public int ServerBufferTickDifference;
        public int InputQueueSize;

        /// <summary>
        /// Clears only references and control flags; counters such as SkippedTickCount,
        /// LeadTimeInTicks and RealGameTimeShift keep their values.
        /// </summary>
        public void Reset()
        {
            VisibleServerTick = 0;
            ProcessingState = null;
            ServerDataForPredictedTick = null;
            LastRecivedStateData = null;

            SkipProcessingTick = false;
            MakeAdditionalTick = false;
            ResetTickTime = false;
        }
    }
}
