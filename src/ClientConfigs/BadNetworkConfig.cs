/*
 * Holds two integer thresholds, one for lead time and one for missed states. They are set in the
 * asset and read-only from code.
 */
namespace Aftermath.ClientConfigs
{
    using UnityEngine;

    /// <summary>
    /// Конфиг для настройки режима "плохая сеть"
    /// </summary>
    [CreateAssetMenu(fileName = "BadNetworkConfig", menuName = "Configs/Bad Network Config")]
    public sealed class BadNetworkConfig : ScriptableObject
    {
        #region properties

        public int LeadTimeThreshold { get { return _leadTimeThreshold; } }
        public int StateMissCountThreshold { get { return _stateMissCountThreshold; } }
        #endregion properties

        #region fields

        /// <summary>
        /// Both values stay 0 unless they are set in the asset.
        /// </summary>
        [SerializeField]
        private int _leadTimeThreshold;
        [SerializeField]
        private int _stateMissCountThreshold;

        #endregion fields
    }
}
