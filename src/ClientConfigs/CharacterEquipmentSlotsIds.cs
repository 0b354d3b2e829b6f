/*
 * Names the equipment slot ids and classifies a slot id as a ranged weapon, a melee weapon or
 * armour by plain string equality with these fields.
 */
namespace Aftermath.ClientConfigs
{
    using UnityEngine;

    /// <summary>
    /// Конфигурация идентификаторов слотов экипировки в полях.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterEquipmentSlotsIds", menuName = "Configs/Character equipment slots IDs")]
    public sealed class CharacterEquipmentSlotsIds : ScriptableObject
    {
        #region fields

        public string PrimaryWeapon;
        public string SecondaryWeapon;
        public string MeleeWeapon;

        public string Helmet;
        public string Gauntlets;
        public string Vest;
        public string Boots;

        #endregion fields

        public bool IsWeapon(string slotId)
        {
            // Only the primary and secondary slots count as weapons here; the melee slot is
            // checked separately by IsMelee.
            return slotId == PrimaryWeapon || slotId == SecondaryWeapon;
        }

        public bool IsMelee(string slotId)
        {
            return slotId == MeleeWeapon;
        }

        public bool IsArmor(string slotId)
        {
            // Four slots count as armour, and an id matching none of them returns false.
            return slotId == Helmet || slotId == Gauntlets || slotId == Vest || slotId == Boots;
        }

    }
}
