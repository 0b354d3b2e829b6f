/*
 * Shows the inventory-full window for the given inventory description. The description is
 * dispatched through the window's update signal before the window is shown, so the view already
 * has its data when it appears. No other window is hidden.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using Presentation.ViewModels.Windows;
    using Client.Signals.ViewUpdateSignals;
    using Core.Presentation;
    using Client.Models.Extensions;
    
    public sealed class OpenInventoryFullWindowCommand : ICommand<InventoryDescription>
    {
        private readonly IInventoryFullWindowModelUpdatedAction _inventoryFullWindowModelUpdatedAction;
        private readonly IView _inventoryFullWindow;

        public OpenInventoryFullWindowCommand(
            IInventoryFullWindowModelUpdatedAction inventoryFullWindowModelUpdatedAction,
            InventoryFullWindow inventoryFullWindow)
        {
            _inventoryFullWindowModelUpdatedAction = inventoryFullWindowModelUpdatedAction;
            _inventoryFullWindow = inventoryFullWindow;
        }

        public void Execute(InventoryDescription inventoryDescription)
        {
            _inventoryFullWindowModelUpdatedAction.Dispatch(inventoryDescription);
            _inventoryFullWindow.Show();
        }
    }
}
