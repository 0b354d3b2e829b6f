/*
 * Shows a notice that the inventory is full, with the capacity and item count. Both are offset by
 * the configured bias before display. The player can close it, or open the inventory window with
 * the chest opening window passed along, after which this notice hides itself.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals;
using Aftermath.ClientConfigs;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    [Binding]
    public class InventoryFullWindow : Window<InventoryDescription>
    {
        private readonly InventoryPresentationConfig _inventoryPresentationConfig;
        private readonly IOpenInventoryWindowAction _openInventoryWindowAction;
        /// <summary>
        /// Stored only to be handed to the open inventory action as the window to return to.
        /// </summary>
        private readonly IView _chestOpeningWindow;
        private readonly ILocalizationService _localizationService;

        public InventoryFullWindow(
            IView view,
            IViewModelBinding binding,
            InventoryPresentationConfig inventoryPresentationConfig,
            IOpenInventoryWindowAction openInventoryWindowAction,
            ChestOpeningWindow chestOpeningWindow,
            ILocalizationService localizationService)
            : base(view, binding)
        {
            _inventoryPresentationConfig = inventoryPresentationConfig;
            _openInventoryWindowAction = openInventoryWindowAction;
            _chestOpeningWindow = chestOpeningWindow;
            _localizationService = localizationService;
        }

        [Binding]
        public int InventorySize { get; private set; }

        [Binding]
        public int InventoryItemCount { get; private set; }
        
        [Binding]
        public ILocalizationService LocalizationService => _localizationService;
        
        /// <summary>
        /// Both values get the same bias, so capacity and item count stay on one scale. For
        /// example, bias 1, capacity 20 and 20 items display as 21 and 21. Both are announced in
        /// one notification after they are computed.
        /// </summary>
        public override void UpdateModel(InventoryDescription model)
        {
            base.UpdateModel(model);

            InventorySize = _inventoryPresentationConfig.InventoryCapacityBias + Model.Capacity.Value;
            
            InventoryItemCount = _inventoryPresentationConfig.InventoryCapacityBias + Model.CurrentSize.Value;
            OnPropertiesChanged(nameof(InventorySize), nameof(InventoryItemCount));
        }

        /// <summary>
        /// The action is dispatched before Hide, so the inventory opens with the chest opening
        /// window passed to it.
        /// </summary>
        [Binding]
        public void OpenInventory()
        {
           _openInventoryWindowAction.Dispatch(_chestOpeningWindow);
           Hide();
        }

        [Binding]
        public void Close()
        {
            Hide();
        }
    }
}
