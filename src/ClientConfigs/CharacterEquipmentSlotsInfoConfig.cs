/*
 * Maps slot ids to the category of items that can be equipped in them, with a serialized fallback
 * category.
 */
namespace Aftermath.ClientConfigs
{
    using UnityEngine;

    /// <summary>
    /// Конфигурация полей слотов экипировки.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterEquipmentSlotsInfoConfig", menuName = "Configs/Character equipment slots info config")]
    public sealed class CharacterEquipmentSlotsInfoConfig : Table<CharacterEquipmentSlotInfo, string>
    {
        [SerializeField]
        private string _defaultEquippableItemsCategory;

        #region methods

        public string GetEquippableItemsCategory(string slotId)
        {
            var slot = Fetch(slotId);

            // The fallback category is returned when Fetch gives null for the slot.
            return slot != null ? slot.EquippableItemsCategory : _defaultEquippableItemsCategory;
        }

        #endregion
    }
}
