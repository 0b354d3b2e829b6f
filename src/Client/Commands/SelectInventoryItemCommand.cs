/*
 * Selects an item in the inventory list for the slot selected in the window. If the item is still
 * marked new, the mark is cleared, the item is added to the batching service, the character's
 * HasNewItems is recomputed over the whole inventory and the inventory model is broadcast. The
 * list and hint view models then select the item. Finally the character model puts the item into
 * the selected slot, or the slot's equipped item when nothing matched, and is broadcast.
 */
using System.Linq;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Models;
using Aftermath.Client.Models.Extensions;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.ClientConfigs;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
	public sealed class SelectInventoryItemCommand : ICommand<TrySelectInventoryItemParameters>
	{
		private readonly CharacterModel _characterModel;
		private readonly InventoryModel _inventoryModel;
		private readonly InventoryItemsBatchingService _inventoryItemsBatchingService;
		private readonly IInventoryModelUpdatedAction _inventoryModelUpdatedAction;
		private readonly ICharacterModelUpdatedAction _characterModelUpdatedAction;
		private readonly InventoryWindow _inventoryWindow;
		private readonly CharacterEquipmentSlotsIds _characterEquipmentSlotsIds;

		public SelectInventoryItemCommand(CharacterModel characterModel, InventoryModel inventoryModel,
			InventoryItemsBatchingService inventoryItemsBatchingService,
			IInventoryModelUpdatedAction inventoryModelUpdatedAction,
			ICharacterModelUpdatedAction characterModelUpdatedAction, InventoryWindow inventoryWindow,
			CharacterEquipmentSlotsIds characterEquipmentSlotsIds)
		{
			_characterModel = characterModel;
			_inventoryModel = inventoryModel;
			_inventoryItemsBatchingService = inventoryItemsBatchingService;
			_inventoryModelUpdatedAction = inventoryModelUpdatedAction;
			_characterModelUpdatedAction = characterModelUpdatedAction;
			_inventoryWindow = inventoryWindow;
			_characterEquipmentSlotsIds = characterEquipmentSlotsIds;
		}

		void ICommand<TrySelectInventoryItemParameters>.Execute(TrySelectInventoryItemParameters parameters)
		{
			var selectedSlotId = _inventoryWindow.SelectedSlotId;
			var itemId = parameters.ItemId;
			// Items are matched on Id.Value; a null ItemId or an id not in the inventory both
			// leave target null.
			var target = itemId != null ? _inventoryModel.Inventory.Items.FirstOrDefault(i => i.Id.Value == itemId) : null;
			
			if (target != null && target.IsNew)
			{
				// This happens only once per item, so selecting the same item again skips this
				// block and the batching service.
				target.IsNew = false;
				_inventoryItemsBatchingService.Add(target);
				// HasNewItems is recomputed and not just set to false. For example, with two new
				// items, viewing one keeps HasNewItems true.
				_inventoryModel.Character.InventoryDescription.HasNewItems = _inventoryModel.Inventory.Items.Any(i => i.IsNew);
				_inventoryModelUpdatedAction.Dispatch(_inventoryModel);
			}

			_inventoryWindow.InventoryViewModel.SetSelectedItem(itemId);
			_inventoryWindow.InventoryItemHintViewModel.SetSelectedItem(itemId);

			// With no target, the slot falls back to its equipped item. selectedSlotId comes from
			// the window, not from the parameters.
			var equippedItem = target ?? _inventoryModel.Character.GetSlotById(selectedSlotId).Equipped;
			_characterModel.SetItem(selectedSlotId, equippedItem, _characterEquipmentSlotsIds);
			_characterModelUpdatedAction.Dispatch(_characterModel);
		}
	}
}
