/*
 * Drives the character inventory screen. Each UpdateModel looks up the character's class config,
 * refreshes the bound labels, updates the inventory and hint child view models, and syncs one
 * equipment slot view model per character slot. Slot selection moves a single selected flag
 * between slot view models, keyed by slot id. Showing the view resets the character preview's
 * mounting point and rotation. Hiding it clears the selection, the hint selection and inventory
 * visibility. Closing marks the character's inventory items as viewed and then dispatches the
 * signed-in action.
 */
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals;
using Aftermath.Client.Views.UI.Managers;
using Aftermath.Client.Views.UI.Providers;
using Aftermath.ClientConfigs;
using ModestTree;
using UnityEngine;
using Zenject;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    [Binding]
    public sealed class InventoryWindow : Window<InventoryModel>
    {
        private readonly ClientConfig _clientConfig;
        private readonly InventoryPresentationConfig _inventoryPresentationConfig;
        private readonly CharacterMountingPointConfig _characterMountingPointConfig;
        private readonly ISignedInAction _signedInAction;
        private readonly IFactory<string, EquipmentSlotViewModel> _equipmentSlotViewModelFactory;
        private readonly InventoryViewModel _inventoryViewModel;
        private readonly InventoryItemHintViewModel _inventoryItemHintViewModel;
        private readonly IMountingPointsProvider _mountingPointsProvider;
        private readonly ICharacterViewManager _characterViewManager;
        private readonly ILocalizationService _localizationService;
        private readonly IOpenComingSoonWindowAction _comingSoonWindowAction;
        private readonly IMarkViewedInventoryItemsAction _markViewedInventoryItemsAction;

        /// <summary>
        /// Grows as new slot ids appear in models and is never pruned. Bindings receive copies
        /// through EquipmenSlotViewModels.
        /// </summary>
        private readonly List<EquipmentSlotViewModel> _equipmentSlotViewModels = new List<EquipmentSlotViewModel>();
        
        /// <summary>
        /// Null until the first UpdateModel, so ClassName and Backgraund depend on a model having
        /// been applied.
        /// </summary>
        private CharacterClassConfig _characterClassConfig;

        public InventoryWindow(
            IView view,
            IViewModelBinding binding,
            ClientConfig clientConfig,
            InventoryPresentationConfig inventoryPresentationConfig,
            CharacterMountingPointConfig characterMountingPointConfig,
            ISignedInAction signedInAction,
            EquipmentSlotViewModel.Factory equipmentSlotViewModelFactory,
            InventoryViewModel.Factory inventoryViewModelFactory,
            InventoryItemHintViewModel.Factory inventoryItemHintViewModelFactory,
            IMountingPointsProvider mountingPointsProvider,
            ICharacterViewManager characterViewManager,
            ILocalizationService localizationService,
            IOpenComingSoonWindowAction comingSoonWindowAction,
            IMarkViewedInventoryItemsAction markViewedInventoryItemsAction
        )
            : base(view, binding)
        {
            _clientConfig = clientConfig;
            _inventoryPresentationConfig = inventoryPresentationConfig;
            _characterMountingPointConfig = characterMountingPointConfig;
            _signedInAction = signedInAction;
            _equipmentSlotViewModelFactory = equipmentSlotViewModelFactory;
            _mountingPointsProvider = mountingPointsProvider;
            _characterViewManager = characterViewManager;
            _localizationService = localizationService;
            _comingSoonWindowAction = comingSoonWindowAction;
            _markViewedInventoryItemsAction = markViewedInventoryItemsAction;
            
            _inventoryViewModel = inventoryViewModelFactory.Create();
            _inventoryItemHintViewModel = inventoryItemHintViewModelFactory.Create();
            
            // Starts at the configured angle; ResetCharacterRotation restores it on every show.
            CharacterRotationAngle = _characterMountingPointConfig.InitialRotationAngle;
        }
        
        [Binding]
        public Vector3 CharacterRotationAxis => _characterMountingPointConfig.RotationAxis;

        [Binding]
        public float CharacterRotationAngle { get; set; }

        [Binding]
        public string ClassName => _characterClassConfig.Name;
        
        [Binding]
        public Sprite Backgraund => _characterClassConfig.Background;

        [Binding]
        public int Level
        {
            get
            {
                return 0;
            }
        }
        
        [Binding]
        public float LevelProgress
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns a new list on each read, so the view cannot change the internal list.
        /// </summary>
        [Binding]
        public ICollection<EquipmentSlotViewModel> EquipmenSlotViewModels =>
            new List<EquipmentSlotViewModel>(_equipmentSlotViewModels);
        
        [Binding]
        public InventoryViewModel InventoryViewModel => _inventoryViewModel;
        
        [Binding]
        public InventoryItemHintViewModel InventoryItemHintViewModel => _inventoryItemHintViewModel;

        /// <summary>
        /// Adds the configured bias to the capacity so the value matches the full-inventory notice.
        /// </summary>
        [Binding] 
        public int InventoryCapacity =>
            Model.Character.InventoryDescription.Capacity.Value + _inventoryPresentationConfig.InventoryCapacityBias;

        [Binding] 
        public int InventoryCurrentSize =>
            Model.Character.InventoryDescription.CurrentSize.Value +
            _inventoryPresentationConfig.InventoryCapacityBias;

        [Binding] 
        public bool HasNewItems => Model.Character.InventoryDescription.HasNewItems;

        [Binding]
        public ILocalizationService LocalizationService => _localizationService;

        [Binding] 
        public bool InventoryVisible { get; private set; }

        /// <summary>
        /// Null or empty means no slot is selected; SetSelectedSlot is the only writer.
        /// </summary>
        public string SelectedSlotId { get; private set; }

        /// <summary>
        /// First throws if no character description has a matching UniqueId, and that happens
        /// before any property notification is raised. The child view models are updated after the
        /// labels are refreshed.
        /// </summary>
        public override void UpdateModel(InventoryModel model)
        {
            base.UpdateModel(model);
            
            _characterClassConfig = _clientConfig.CharacterDescription.First(config =>
                config.UniqueId == Model.Character.ClassId.Value);

            OnPropertiesChanged(
                nameof(ClassName), 
                nameof(Level), 
                nameof(LevelProgress),
                nameof(Backgraund),
                nameof(InventoryCapacity),
                nameof(InventoryCurrentSize),
                nameof(HasNewItems));

            _inventoryViewModel.UpdateModel(Model);
            _inventoryItemHintViewModel.UpdateModel(Model);

            UpdateEquipmentSlotViewModels();
        }

        /// <summary>
        /// Selecting the same id again does nothing. Otherwise the old slot is deselected before
        /// the new one is selected, and passing null just clears the current selection.
        /// </summary>
        public void SetSelectedSlot(string slotId)
        {
            if (SelectedSlotId == slotId)
            {
                return;
            }

            HideEquipmentSlotSelection(SelectedSlotId);

            SelectedSlotId = slotId;

            ShowEquipmentSlotSelection(SelectedSlotId);
        }

        public void ShowInventory()
        {
            SetInventoryVisibility(true);
        }

        public void HideInventory()
        {
            SetInventoryVisibility(false);
        }

        [Binding]
        public void ComingSoon()
        {
            _comingSoonWindowAction.Dispatch();
        }

        /// <summary>
        /// The mark-viewed request is sent without success or failure callbacks, so Close proceeds
        /// at once to the signed-in action, which is given this window.
        /// </summary>
        [Binding]
        public void Close()
        {
            var parameters = new MarkViewedInventoryItemsParameters
            {
                CharacterId = Model.Character.Id.Value,
                OnSuccess = null,
                OnFailure = null
            };
            _markViewedInventoryItemsAction.Dispatch(parameters);
            
            _signedInAction.Dispatch(this);
        }

        /// <summary>
        /// Points the character view at the "Character" mounting point, then restores the initial
        /// rotation angle.
        /// </summary>
        protected override void OnViewShow()
        {
            base.OnViewShow();
            
            UpdateCharacterView();

            ResetCharacterRotation();
        }

        /// <summary>
        /// Clears both the window's and the hint's selected slot, so a reopened window starts with
        /// no slot highlighted.
        /// </summary>
        protected override void OnViewHide()
        {
            base.OnViewHide();
            
            SetSelectedSlot(null);

            _inventoryItemHintViewModel.SetSelectedSlot(null);
            
            HideInventory();
        }

        private void SetInventoryVisibility(bool value)
        {
            if (InventoryVisible != value)
            {
                InventoryVisible = value;
                OnPropertyChanged(nameof(InventoryVisible));
            }
        }

        private void ShowEquipmentSlotSelection(string slotId)
        {
            SetEquipmentSlotSelectionVisibility(slotId, true);
        }

        private void HideEquipmentSlotSelection(string slotId)
        {
            SetEquipmentSlotSelectionVisibility(slotId, false);
        }

        /// <summary>
        /// Null or empty ids and ids with no matching slot view model are ignored.
        /// </summary>
        private void SetEquipmentSlotSelectionVisibility(string slotId, bool value)
        {
            if (string.IsNullOrEmpty(slotId))
            {
                return;
            }

            var viewModel = _equipmentSlotViewModels.Find(i => i.SlotId == slotId);
            if (viewModel != null)
            {
                viewModel.Selected = value;
            }
        }

        /// <summary>
        /// A slot view model is created only for a slot id not yet in the list. The collection
        /// notification is raised once, and only when at least one was added. The new-items flag is
        /// true when any item equippable in the matching inventory slot is new. First throws if the
        /// inventory lacks that slot or item.
        /// </summary>
        private void UpdateEquipmentSlotViewModels()
        {
            var newViewModelAdded = false;

            Model.Character.Equipment.Slots.ForEach(s =>
            {
                var viewModel = _equipmentSlotViewModels.Find(i => i.SlotId == s.Id.Value);
                if (viewModel == null)
                {
                    _equipmentSlotViewModels.Add(viewModel = _equipmentSlotViewModelFactory.Create(s.Id.Value));
                    newViewModelAdded = true;
                }
                
                viewModel.UpdateModel(s.Equipped);
                viewModel.SetNewItemsState(
                    Model.Inventory.Slots.First(i => i.Id.Value == s.Id.Value).Equippable.Any(v =>
                        Model.Inventory.Items.First(i => i.Id.Value == v.Value).IsNew)
                );
            });

            if (newViewModelAdded)
            {
                OnPropertyChanged(nameof(EquipmenSlotViewModels));
            }
        }

        private void UpdateCharacterView()
        {
            // The character preview is moved to the provider's mounting point named "Character".
            _characterViewManager.SetMountigPoint(_mountingPointsProvider.Get("Character"));
        }

        private void ResetCharacterRotation()
        {
            CharacterRotationAngle = _characterMountingPointConfig.InitialRotationAngle;
            OnPropertyChanged(nameof(CharacterRotationAngle));
        }
    }
}
