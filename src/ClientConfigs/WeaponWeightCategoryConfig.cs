/*
 * Sorts a weapon weight into heavy, medium or light by comparing it with two borders set in the
 * inspector. Lower weights fall on the heavy side and higher weights on the light side.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs
{
    [CreateAssetMenu(fileName = "WeaponWeightCategoryConfig", menuName = "Configs/Weapon Weight Category Config")]
    public sealed class WeaponWeightCategoryConfig : ScriptableObject
    {
        [SerializeField] private float _heavyWeaponBorder;
        [SerializeField] private float _lightWeaponBorder;
        [SerializeField] private string _heavyWeaponMark;
        [SerializeField] private string _lightWeaponMark;
        [SerializeField] private string _mediumWeaponMark;

        /// <summary>
        /// The heavy border is checked first, so it wins if the borders overlap. With a heavy
        /// border of 5 and a light border of 10, weights of 5 and 7 give heavy and medium, and 10
        /// gives light.
        /// </summary>
        public string GetCathegory(float weight)
        {
            if (weight <= _heavyWeaponBorder)
                return _heavyWeaponMark; 

            if (weight >= _lightWeaponBorder)
                return _lightWeaponMark;

            return _mediumWeaponMark;
        }
    }
}
