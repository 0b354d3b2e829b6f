/*
 * Opens the scrap window for one item. It copies the inventory's current character and the given
 * item into the held scrap model, broadcasts that model and then shows the window. The model and
 * window instances are reused across calls, so each run overwrites the item from the previous one.
 */
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
	public sealed class OpenScrapInventoryItemWindowCommand : ICommand<Item>
	{
		private readonly InventoryModel _inventoryModel;
		private readonly ScrapInventoryItemModel _scrapInventoryItemModel;
		private readonly IScrapInventoryItemModelUpdatedAction _scrapInventoryItemModelUpdatedAction;
		private readonly Core.Presentation.IView _scrapInventoryItemWindow;
		
		public OpenScrapInventoryItemWindowCommand(InventoryModel inventoryModel, ScrapInventoryItemModel scrapInventoryItemModel, IScrapInventoryItemModelUpdatedAction scrapInventoryItemModelUpdatedAction, ScrapInventoryItemWindow scrapInventoryItemWindow)
		{
			_inventoryModel = inventoryModel;
			_scrapInventoryItemModel = scrapInventoryItemModel;
			_scrapInventoryItemModelUpdatedAction = scrapInventoryItemModelUpdatedAction;
			_scrapInventoryItemWindow = scrapInventoryItemWindow;
		}
		
		public void Execute(Item item)
		{
			// The character is taken from the inventory model and not from a parameter, so the
			// inventory needs its character set before this runs.
			_scrapInventoryItemModel.Character = _inventoryModel.Character;
			_scrapInventoryItemModel.Item = item;

			// The dispatch comes before Show, so listeners have the new item before the window
			// appears.
			_scrapInventoryItemModelUpdatedAction.Dispatch(_scrapInventoryItemModel);
			_scrapInventoryItemWindow.Show();
		}
	}
}
