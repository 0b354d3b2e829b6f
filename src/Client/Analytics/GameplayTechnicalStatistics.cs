/*
 * Per-match technical metrics: frame rate, traffic, network timing, simulation tick cost, skipped
 * ticks, control scheme and how the match ended. A statistics collector fills this value type and
 * passes it to analytics.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.Client.Analytics
{
    public struct GameplayTechnicalStatistics
    {
        public int AvrgFps;
        public int MinFps;

        /// <summary>
        /// Unity's reachability enum, which tells whether a connection is via carrier data, local
        /// area network or not reachable.
        /// </summary>
        public NetworkReachability ConnectionType;
        public int InTraffic;
        public int OutTraffic;

        public int MaxPossiblePing;
        public int AvrgPossiblePing;
        public int MaxLeadTime;
        public int AvrgLeadTime;
        public int MaxInterpolationBufferSize;
        public int AvrgInterpolationBufferSize;
        public int MaxInputQueueSize;
        public int AvrgInputQueueSize;

        public float MaxSimulationTickTime;
        public float AvrgSimulationTickTime;
        public int SkippedTicksCount;
        public int MaxSkippedTicksInRow;

        public int Percentile50Skipped;
        public int Percentile80Skipped;
        public int Percentile95Skipped;
        /// <summary>
        /// The only reference-typed field, so every copy of this struct shares one list.
        /// </summary>
        public List<int> FpsPercentile;

        public EndType GameEndType;
        public JoystickType ControlsStart;
        public JoystickType ControlsEnd;
        public uint ControlsChange;
        
        public enum JoystickType
        {
            Static,
            Dynamic
        }

        public enum EndType
        {
            Normal,
            Disconnected,
            Leave,
        }
    }
}
