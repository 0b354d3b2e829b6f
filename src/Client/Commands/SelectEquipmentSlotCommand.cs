/*
 * Toggles the selection of an equipment slot in the inventory window and refreshes the displayed
 * character. Choosing a new slot opens the inventory list for it, while choosing the slot that is
 * already selected clears the selection and hides the list. Before the switch, the previously
 * selected slot is set back to the item equipped there. The chosen slot is also set to its
 * equipped item, so items set on the character model from the list are not kept.
 */
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Models;
using Aftermath.Client.Models.Extensions;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.ClientConfigs;
using Aftermath.IoC.Commands;
using UnityEngine;

namespace Aftermath.Client.Commands
{
	public sealed class SelectEquipmentSlotCommand : ICommand<TrySelectEquipmentSlotParameters>
	{
		private readonly CharacterModel _characterModel;
		private readonly InventoryModel _inventoryModel;
		private readonly ICharacterModelUpdatedAction _updateCharacterModelAction;
		private readonly InventoryWindow _inventoryWindow;
		private readonly CharacterEquipmentSlotsIds _characterEquipmentSlotsIds;

		public SelectEquipmentSlotCommand(
			CharacterModel characterModel,
			InventoryModel inventoryModel,
			ICharacterModelUpdatedAction updateCharacterModelAction,
			InventoryWindow inventoryWindow,
			CharacterEquipmentSlotsIds characterEquipmentSlotsIds)
		{
			_characterModel = characterModel;
			_inventoryModel = inventoryModel;
			_updateCharacterModelAction = updateCharacterModelAction;
			_inventoryWindow = inventoryWindow;
			_characterEquipmentSlotsIds = characterEquipmentSlotsIds;
		}
		
		void ICommand<TrySelectEquipmentSlotParameters>.Execute(TrySelectEquipmentSlotParameters parameters)
		{
			var slotId = parameters.SlotId;
			var itemId = parameters.ItemId;
			
			var prevSelectedSlotId = _inventoryWindow.SelectedSlotId;

			// The old slot is restored only when moving to a different slot. For example, with
			// slot A selected and B clicked, A goes back to its equipped item.
			if (prevSelectedSlotId != null && prevSelectedSlotId != slotId)
			{
				_characterModel.SetItem(prevSelectedSlotId, _inventoryModel.Character.GetSlotById(prevSelectedSlotId).Equipped, _characterEquipmentSlotsIds);
			}
	
			// Clicking the selected slot again passes null, which clears the selection; any other
			// slot becomes the selection.
			_inventoryWindow.SetSelectedSlot((prevSelectedSlotId != slotId) ? slotId : null);

			// The list scrolls back to the top on every call.
			_inventoryWindow.InventoryViewModel.ScrollPosition = Vector2.zero;
			// The list and hint view models get slotId and itemId in both cases, even when the
			// window's own selection was just cleared.
			_inventoryWindow.InventoryViewModel.SetSelectedSlot(slotId);
			_inventoryWindow.InventoryViewModel.SetSelectedItem(itemId);

			_inventoryWindow.InventoryItemHintViewModel.SetSelectedSlot(slotId);
			_inventoryWindow.InventoryItemHintViewModel.SetSelectedItem(itemId);

			// The comparison uses the value read before SetSelectedSlot, so it tells a new slot
			// apart from a click on the same slot.
			if (prevSelectedSlotId != slotId)
			{
				_inventoryWindow.ShowInventory();
			}
			else
			{
				_inventoryWindow.HideInventory();
			}
			
			// The chosen slot always ends up showing its equipped item, replacing any item
			// SelectInventoryItemCommand had set on it.
			_characterModel.SetItem(slotId, _inventoryModel.Character.GetSlotById(slotId).Equipped, _characterEquipmentSlotsIds);
			_updateCharacterModelAction.Dispatch(_characterModel);
		}
	}
}
