/*
 * Holds the display stats for each weapon id along with two colours for values that increase or
 * decrease. GetInfo finds a row through Fetch, so an unknown weapon id throws ArgumentException
 * instead of returning null.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs
{
    [CreateAssetMenu(fileName = "WeaponParametersConfig", menuName = "Configs/Weapon Parameters Config")]
    public sealed class WeaponParametersConfig : Table<WeaponInfo, string>
    {
        [SerializeField] private Color _valueIncreasingColor;
        [SerializeField] private Color _valueDecreasingColor;

        public Color ValueIncreasingColor { get { return _valueIncreasingColor; } }
        public Color ValueDecreasingColor { get { return _valueDecreasingColor; } }

        public WeaponInfo GetInfo(string weaponId)
        {
            return Fetch(weaponId);
        }
    }

    [System.Serializable]
    public class WeaponInfo : Row<string>
    {
        public int ShotDamage;
        public int Rate;
        public int ShotDistance;
        public int ReloadSpeed;
    }
}
