/*
 * Opens the inventory window for the session's current character after loading its equippable
 * items from the inventory repository, with the loader window shown during the request. On success
 * the shared inventory model is filled, its stats are recalculated and the model is dispatched. On
 * failure only the loader is hidden and the caller's window stays open.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using Presentation.ViewModels.Windows;
    using Client.Models;
    using Client.Services.Repositories;
    using Core.Presentation;
    using Client.Signals.ViewUpdateSignals;
    using System.Linq;
    using Client.Models.Extensions;

    public sealed class OpenInventoryWindowCommand : ICommand<IView>
    {
        private readonly IView _loaderWindow;
        private readonly IView _inventoryWindow;
        private readonly IInventoryRepository _inventoryRepository;

        private readonly IInventoryModelUpdatedAction _inventoryModelUpdatedAction;
        private readonly InventoryModel _inventoryModel;
        private readonly SessionModel _sessionModel;

        public OpenInventoryWindowCommand(
            LoaderWindow loaderWindow,
            InventoryWindow inventoryWindow,
            IInventoryRepository inventoryRepository,
            IInventoryModelUpdatedAction inventoryModelUpdatedAction,
            InventoryModel inventoryModel,
            SessionModel sessionModel)
        {
            _loaderWindow = loaderWindow;
            _inventoryWindow = inventoryWindow;
            _inventoryRepository = inventoryRepository;
            _inventoryModelUpdatedAction = inventoryModelUpdatedAction;
            _inventoryModel = inventoryModel;
            _sessionModel = sessionModel;
        }

        private void OnGetInventorySuccess(GetEquippableItemsResponse response, IView window)
        {
            _loaderWindow.Hide();
            _inventoryModel.Character = _sessionModel.Character;
            _inventoryModel.Inventory = response.EquippableItems;
            _inventoryModel.UpdateStats();
            _inventoryModelUpdatedAction.Dispatch(_inventoryModel);
            // The new-items flag is set after the dispatch, so listeners of that dispatch still
            // see its previous value. It becomes true when any returned item is marked new.
            _inventoryModel.Character.InventoryDescription.HasNewItems = _inventoryModel.Inventory.Items.Any(i => i.IsNew);

            _inventoryWindow.Show();
            // The previous window is hidden only after the inventory window is shown, and it may
            // be null.
            window?.Hide();
        }

        private void OnGetInventoryFailure()
        {
            _loaderWindow.Hide();
        }

        void ICommand<IView>.Execute(IView window)
        {
            _loaderWindow.Show();
            // Requires a current character in the session, since its Id is read before the request
            // is made.
            _inventoryRepository.GetInventory(_sessionModel.Character.Id.Value, response => OnGetInventorySuccess(response, window), OnGetInventoryFailure);
        }
    }
}
