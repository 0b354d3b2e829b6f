/*
 * Equips an inventory item in two server steps. First the character's items are marked viewed, and
 * only when that succeeds is the equip request sent. The loader stays visible across both steps
 * and is hidden on either failure or on final success. The equip response replaces the equipment
 * and inventory in the shared inventory model, which is then pushed out through the update action.
 */
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Repositories;
using Aftermath.Client.Signals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
    public sealed class EquipInventoryItemCommand : ICommand<EquipInventoryItemParameters>
    {
        private readonly IInventoryRepository _inventoryRepository;
        private readonly Signals.ViewUpdateSignals.IInventoryModelUpdatedAction _inventoryModelUpdatedAction;
        private readonly IInventoryItemEquippedAction _inventoryItemEquippedAction;
        private readonly IMarkViewedInventoryItemsAction _markViewedInventoryItemsAction;
        private readonly Models.InventoryModel _inventoryModel;
        private readonly Core.Presentation.IView _loaderWindow;

        public EquipInventoryItemCommand(IInventoryRepository inventoryRepository,
            Signals.ViewUpdateSignals.IInventoryModelUpdatedAction inventoryModelUpdatedAction,
            IInventoryItemEquippedAction inventoryItemEquippedAction,
            IMarkViewedInventoryItemsAction markViewedInventoryItemsAction,
            Models.InventoryModel inventoryModel,
            LoaderWindow loaderWindow)
        {
            _inventoryRepository = inventoryRepository;
            _inventoryModelUpdatedAction = inventoryModelUpdatedAction;
            _inventoryItemEquippedAction = inventoryItemEquippedAction;
            _markViewedInventoryItemsAction = markViewedInventoryItemsAction;
            _inventoryModel = inventoryModel;
            _loaderWindow = loaderWindow;
        }

        private void EquipInventoryItem(int characterId, string slotId, string itemId)
        {
            _inventoryRepository.EquipInventoryItem(characterId, slotId, itemId,
                OnEquipInventoryItemSuccess, OnEquipInventoryItemFailure);
        }
        
        /// <summary>
        /// The equipped action fires and the loader hides before the model is updated, so listeners
        /// of the equipped action still see the previous equipment and inventory.
        /// </summary>
        private void OnEquipInventoryItemSuccess(EquipItemResponse response)
        {
            _inventoryItemEquippedAction.Dispatch();
            _loaderWindow.Hide();
            
            // Both collections are replaced wholesale from the response, not merged into the
            // existing model.
            _inventoryModel.Character.Equipment = response.Equipment;
            _inventoryModel.Inventory = response.EquippableItems;
            
            _inventoryModelUpdatedAction.Dispatch(_inventoryModel);
        }

        private void OnEquipInventoryItemFailure()
        {
            _loaderWindow.Hide();    
        }
        
        public void Execute(EquipInventoryItemParameters parameters)
        {
            _loaderWindow.Show();
            
            // The lambdas capture these locals, so the later equip request uses the values read
            // here even if the parameters object's properties change afterwards.
            var characterId = parameters.CharacterId;
            var slotId = parameters.SlotId;
            var itemId = parameters.ItemId;
            
            _markViewedInventoryItemsAction.Dispatch(new MarkViewedInventoryItemsParameters
            {
                CharacterId = characterId,
                OnSuccess = () =>
                {
                    EquipInventoryItem(characterId, slotId, itemId);
                },
                OnFailure = () =>
                {
                    // A failed mark-viewed step ends the flow, and no equip request is sent.
                    _loaderWindow.Hide();    
                }
            });
        }
    }
}
