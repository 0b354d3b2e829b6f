/*
 * Stores four thresholds that are entered in the inspector as percentages. Each public property
 * returns its threshold as a multiplier, so code that uses them never sees the raw percent.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs
{
    [CreateAssetMenu(fileName = "StatValueChangeLevelConfig", menuName = "Configs/Stat Value Change Level Config")]
    public class StatValueChangeLevelConfig : ScriptableObject
    {
        [Tooltip("In perncentages")]
        [SerializeField] private float _healthThreshold;
        [Tooltip("In perncentages")]
        [SerializeField] private float _powerThreshold;
        [Tooltip("In perncentages")]
        [SerializeField] private float _rpmThreshold;
        [Tooltip("In perncentages")]
        [SerializeField] private float _shotDamageThreshold;

        public float HealthThreshold { get { return ToMultiplier(_healthThreshold); } }
        public float PowerThreshold { get { return ToMultiplier(_powerThreshold); } }
        public float RpmThreshold { get { return ToMultiplier(_rpmThreshold); } }
        public float ShotDamageThreshold { get { return ToMultiplier(_shotDamageThreshold); } }

        /// <summary>
        /// Turns a percent into a scale factor: 25 gives 25/100 + 1 = 1.25, -20 gives 0.8, and 0
        /// gives 1. The division is in float because value is a float.
        /// </summary>
        private static float ToMultiplier(float value)
        {
            return value / 100 + 1;
        }
    }
}
