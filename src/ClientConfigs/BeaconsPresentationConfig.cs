/*
 * Supplies the beacon colours for each side: neutral, teammate and opponent. Each is edited in the
 * asset and exposed read-only.
 */
namespace Aftermath.ClientConfigs
{
    using UnityEngine;

    /// <summary>
    /// Конфиг содержащий информацию как должны отображаться маяки игроку
    /// </summary>
    [CreateAssetMenu(fileName = "BeaconsPresentationConfig", menuName = "Configs/Beacons presentation config")]
    public sealed class BeaconsPresentationConfig : ScriptableObject
    {
        #region properties

        public Color NeutralColor { get { return _neutralColor; } }

        public Color TeammateColor { get { return _teammateColor; } }

        public Color OpponentColor { get { return _opponentColor; } }

        #endregion properties

        #region fields

        /// <summary>
        /// Colours left unset keep Color's default value, transparent black (0, 0, 0, 0).
        /// </summary>
        [SerializeField]
        private Color _neutralColor;
        [SerializeField]
        private Color _teammateColor;
        [SerializeField]
        private Color _opponentColor;

        #endregion fields
    }
}
