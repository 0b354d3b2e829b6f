/*
 * Keeps optional per-stat min and max overrides in a table keyed by stat id. Its lookups can only
 * widen the range a caller already has and never narrow it. A stat with no row keeps its current
 * bounds.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs
{
    [CreateAssetMenu(fileName = "StatsValuesCustomRangeConfig", menuName = "Configs/Stats Values Custom Range Config")]
    public class StatsValuesCustomRangeConfig : Table<CustomRange, string>
    {
        /// <summary>
        /// Returns the larger of the configured max and the current max. With a configured max of
        /// 100, a current max of 80 gives 100 and a current max of 120 stays 120.
        /// </summary>
        public float GetMaxValue(string statId, float nowMaxValue)
        {
            var customRange = TryFetch(statId);
            if (customRange == null) return nowMaxValue;
            return customRange.MaxValue > nowMaxValue ? customRange.MaxValue : nowMaxValue;
        }

        /// <summary>
        /// Mirrors GetMaxValue and keeps the smaller minimum, so a configured min of 0 with a
        /// current min of 5 gives 0.
        /// </summary>
        public float GetMinValue(string statId, float nowMinValue)
        {
            var customRange = TryFetch(statId);
            if (customRange == null) return nowMinValue;
            return customRange.MinValue < nowMinValue ? customRange.MinValue : nowMinValue;
        }
    }

    [System.Serializable]
    public sealed class CustomRange : Row<string>
    {
        public float MinValue;
        public float MaxValue;
    }
}
