/*
 * Represents one equipment slot. The base class handles the item's icon and rarity. This class
 * tracks whether the slot is empty and whether it has new items. On click it dispatches the slot
 * id together with the current item id. The slot id is fixed at creation through the factory's
 * string argument.
 */
using Aftermath.ClientConfigs;
using Aftermath.Client.Signals;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class EquipmentSlotViewModel : BaseInventoryItemViewModel
    {
        public sealed class Factory : Zenject.Factory<string, EquipmentSlotViewModel> {}

        private readonly string _slotId;
        private readonly ITrySelectEquipmentSlotAction _trySelectEquipmentSlotAction;

        [Binding]
        public bool Empty { get; private set; }

        [Binding]
        public bool HasNewItems { get; private set; }

        public string SlotId => _slotId;

        /// <summary>
        /// This is null for an empty slot, so the dispatched parameters then carry a null ItemId.
        /// </summary>
        public string InventoryItemId => Model != null ? Model.Id.Value : null;

        public EquipmentSlotViewModel(string slotId,
            InventoryItemIconsConfig inventoryItemIconsConfig,
            RaritySettingsConfig raritySettingsConfig,
            ITrySelectEquipmentSlotAction trySelectEquipmentSlotAction)
            :base(inventoryItemIconsConfig, raritySettingsConfig)
        {
            _slotId = slotId;
            _trySelectEquipmentSlotAction = trySelectEquipmentSlotAction;
        }

        public override void UpdateModel(Item model)
        {
            base.UpdateModel(model);
            // A null item marks the slot as empty, and the flag is recomputed on every update.
            Empty = model == null;
            OnPropertyChanged(nameof(Empty));
        }

        public void SetNewItemsState(bool hasNewItems)
        {
            // This is set separately from UpdateModel and notifies on every call, whether or not
            // the value changed.
            HasNewItems = hasNewItems;
            OnPropertyChanged(nameof(HasNewItems));
        }

        [Binding]
        public override void OnClick()
        {
            _trySelectEquipmentSlotAction.Dispatch(new TrySelectEquipmentSlotParameters { SlotId = SlotId, ItemId = InventoryItemId });
        }
    }
}
