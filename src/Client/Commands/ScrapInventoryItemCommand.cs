/*
 * Scraps an inventory item in two chained requests. Execute shows the loader and first dispatches
 * a request to mark the character's items as viewed; only when that succeeds does it ask the
 * repository to scrap the item. When the scrap succeeds, the response replaces the character's
 * inventory description and the inventory list, and the model is broadcast. Selection then moves
 * to the item now at the previously selected index, and the scrap is announced. A failure at
 * either step only hides the loader and leaves the models as they were.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Repositories;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
	public sealed class ScrapInventoryItemCommand : ICommand<ScrapInventoryItemParameters>
	{
		private readonly InventoryModel _inventoryModel;
		private readonly IInventoryRepository _inventoryRepository;
		private readonly IInventoryModelUpdatedAction _inventoryModelUpdatedAction;
		private readonly ITrySelectInventoryItemAction _trySelectInventoryItemAction;
		private readonly IMarkViewedInventoryItemsAction _markViewedInventoryItemsAction;
		private readonly IInventoryItemScrappedAction _inventoryItemScrappedAction;
		private readonly InventoryWindow _inventoryWindow;
		private readonly IView _loaderWindow;

		public ScrapInventoryItemCommand(InventoryModel inventoryModel, IInventoryRepository inventoryRepository,
			IInventoryModelUpdatedAction inventoryModelUpdatedAction,
			ITrySelectInventoryItemAction trySelectInventoryItemAction,
			IMarkViewedInventoryItemsAction markViewedInventoryItemsAction,
			IInventoryItemScrappedAction inventoryItemScrappedAction,
			InventoryWindow inventoryWindow, LoaderWindow loaderWindow)
		{
			_inventoryModel = inventoryModel;
			_inventoryRepository = inventoryRepository;
			_inventoryModelUpdatedAction = inventoryModelUpdatedAction;
			_trySelectInventoryItemAction = trySelectInventoryItemAction;
			_markViewedInventoryItemsAction = markViewedInventoryItemsAction;
			_inventoryItemScrappedAction = inventoryItemScrappedAction;
			_inventoryWindow = inventoryWindow;
			_loaderWindow = loaderWindow;
		}

		private void ScrapInventoryItem(int characterId, string itemId)
		{
			_inventoryRepository.ScrapInventoryItem(characterId, itemId, OnScrapInventoryItemSuccess, OnScrapInventoryItemFailure);
		}

		private void OnScrapInventoryItemSuccess(ScrapItemResponse response)
		{
			_loaderWindow.Hide();
			
			_inventoryModel.Character.InventoryDescription = response.InventoryDescription;
			
			// The index is read before the inventory is replaced so the selection can stay at the
			// same position. For example, if the item at index 3 is scrapped, the item now at
			// index 3 is selected.
			var position = _inventoryWindow.InventoryViewModel.GetSelectedItemIndex();
			
			_inventoryModel.Inventory = response.EquippableItems;
			_inventoryModelUpdatedAction.Dispatch(_inventoryModel);

			// This runs after the inventory dispatch, so GetItemIdForIndex looks in the refreshed
			// list; what it returns when the old index is past the new end depends on that method.
			_trySelectInventoryItemAction.Dispatch(new TrySelectInventoryItemParameters
			{
				ItemId = _inventoryWindow.InventoryViewModel.GetItemIdForIndex(position)
			});

			// The scrap is announced last, after the models and the selection are updated.
			_inventoryItemScrappedAction.Dispatch();
		}

		/// <summary>
		/// A failed scrap only hides the loader; the inventory model and window keep their earlier
		/// state.
		/// </summary>
		private void OnScrapInventoryItemFailure()
		{
			_loaderWindow.Hide();
		}

		public void Execute(ScrapInventoryItemParameters parameters)
		{
			_loaderWindow.Show();
			
			// Copied into locals, which the success lambda captures for the later scrap call.
			var characterId = parameters.CharacterId;
			var itemId = parameters.ItemId;

			// The scrap request is sent only after this mark-viewed request succeeds; if it fails,
			// the scrap is never tried and only the loader is hidden.
			_markViewedInventoryItemsAction.Dispatch(new MarkViewedInventoryItemsParameters
			{
				CharacterId = characterId,
				OnSuccess = () => ScrapInventoryItem(characterId, itemId),
				OnFailure = () => _loaderWindow.Hide()
			});
		}
	}
}
