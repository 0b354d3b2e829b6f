/*
 * Runs the chest opening window. Each model update swaps the chest view when the chest to show
 * changes, pushes open and restart flags to it, rebuilds the dropped item view models and recounts
 * the player's chests. Clicking the chest or the OpenChest command compares free inventory room
 * with the chest's maximum item count from the server config. It then either dispatches an open
 * request or shows the inventory full window. The open flag and an interactivity switch set from
 * outside decide together whether the chest accepts clicks, and both open and restart are reset on
 * hide.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityWeld.Binding;

using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Signals;
using Aftermath.Client.Views.Chests;
using Aftermath.ClientConfigs;
using Aftermath.Common.Extensions;
using com.solvovel.aftermath.gameconfig.model.client.transport;

using Aftermath.Client.Services.Localization;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    [Binding]
    public sealed class ChestOpeningWindow : Window<ChestOpeningWindowModel>
    {
        private readonly LootboxesConfig                _lootboxesConfig;
        private readonly LootboxesVisualsConfig         _lootboxesVisualsConfig;
        private readonly ServerConfigModel              _serverConfigModel;
        private readonly ChestViewsProvider             _chestViewsProvider;
        private readonly Zenject.IFactory
            <float, Material, ChestItemViewModel>       _chestItemViewModelFactory;
        private readonly Client.Views.UI.Providers
            .IMountingPointsProvider                    _mountingPointsProvider;
        private readonly ISignedInAction                _signedInAction;
        private readonly IOpenInventoryFullWindowAction _openInventoryFullWindowAction;
        private readonly ITryOpenChestAction            _tryOpenChestAction;
        private readonly ILocalizationService           _localizationService;

        /// <summary>
        /// Refilled by UpdateDrop on every model update and handed to bindings directly rather than
        /// as a copy.
        /// </summary>
        private readonly List<ChestItemViewModel> _chestItemViewModels = new List<ChestItemViewModel>();
        /// <summary>
        /// Id of the chest currently mounted; compared with Model.ChestToShow so the chest view is
        /// rebuilt only when the id changes.
        /// </summary>
        private string      _chestId;
        private ChestViewModel _chestViewModel;
        /// <summary>
        /// Interactivity requested from outside through SetChestInteractivity; starts true and is
        /// combined with Open before it reaches the chest view.
        /// </summary>
        private  bool   _chestInteractive                                 = true;
        private bool   _open;
        private bool   _restart;


        #region Creators

        public ChestOpeningWindow(
                IView view,
                IViewModelBinding binding,
                LootboxesVisualsConfig lootboxesVisualsConfig,
                LootboxesConfig lootboxesConfig,
                ChestItemViewModel.Factory chestItemViewModelFactory,
                ChestViewsProvider chestViewsProvider,
                Client.Views.UI.Providers.IMountingPointsProvider mountingPointsProvider,
                ISignedInAction signedInAction,
                IOpenInventoryFullWindowAction openInventoryFullWindowAction,
                ITryOpenChestAction tryOpenChestAction,
                ILocalizationService localizationService,
                ServerConfigModel serverConfigModel) : base(view, binding)
        {
            _lootboxesConfig        = lootboxesConfig;
            _lootboxesVisualsConfig = lootboxesVisualsConfig;
            _chestViewsProvider     = chestViewsProvider;
            _chestItemViewModelFactory  = chestItemViewModelFactory;
            _mountingPointsProvider = mountingPointsProvider;
            _signedInAction         = signedInAction;
            _openInventoryFullWindowAction = openInventoryFullWindowAction;
            _tryOpenChestAction     = tryOpenChestAction;
            _localizationService    = localizationService;
            _serverConfigModel      = serverConfigModel;
        }

        #endregion

        #region Bindings

        [Binding]
        public int ChestCount { get; private set; }


        [Binding]
        public bool ChestOpeningEnabled { get; private set; }


        [Binding]
        public bool Open
        {
            get
            {
                return _open;
            }
            set
            {
                // Notifies only on a real change, so assigning the same value again stays silent.
                if (_open != value)
                {
                    _open = value;
                    OnPropertyChanged(nameof(Open));
                }
            }
        }


        [Binding]
        public bool Restart
        {
            get
            {
                return _restart;
            }
            set
            {
                // Same change-only notification as Open; UpdateModel always assigns true, so a
                // notification appears only after OnViewHide has reset the field to false.
                if (_restart != value)
                {
                    _restart = value;
                    OnPropertyChanged(nameof(Restart));
                }
            }
        }


        [Binding]
        public ICollection<ChestItemViewModel> ChestItemViewModels => _chestItemViewModels;


        [Binding]
        public ILocalizationService LocalizationService
        {
            get
            {
                return _localizationService;
            }
        }


        #endregion

        public override void UpdateModel(ChestOpeningWindowModel model)
        {
            base.UpdateModel(model);

            // The chest is swapped first so the flags below reach the view model of the chest now
            // shown.
            UpdateChest();

            var chestDropped = Model.Drop != null;
            // A non-null drop means the model carries the result of an opened chest, so the chest
            // is shown open.
            Open = chestDropped;
            Restart = true;
            if (_chestViewModel != null)
            {
                _chestViewModel.Open = Open;
                _chestViewModel.Restart = Restart;
                // The chest accepts clicks only while it is closed and outside code allows
                // interaction.
                _chestViewModel.SetInteractive(!Open && _chestInteractive);
            }

            UpdateDrop();
            // Totals chests of every type; for example, counts of 2 and 1 give a ChestCount of 3,
            // and opening stays enabled while any chest remains.
            var chestCount = Model.Lootboxes.Lootboxes.Values.Sum(c => c.Count);
            ChestCount = chestCount;
            ChestOpeningEnabled = chestCount != 0;

            OnPropertiesChanged(nameof(ChestCount), nameof(ChestOpeningEnabled));
        }

        public void SetChestInteractivity(bool interactive)
        {
            if (_chestInteractive != interactive)
            {
                _chestInteractive = interactive;
                // Pushes the combined state to the current chest view only when the requested
                // value actually changes.
                _chestViewModel.SetInteractive(!Open && _chestInteractive);
            }
        }

        #region Commands

        [Binding]
        public void OpenChest()
        {
            // Does nothing when the player owns no entry for the chest that should be opened.
            if (!Model.Lootboxes.Lootboxes.TryGetValue(Model.ChestToOpen, out LootboxesInfo.Lootbox lootBox))
                return;

            // Looks up the chest's configured maximum item count; First throws
            // InvalidOperationException if the server config has no entry with that id.
            var maxItems = _serverConfigModel.ClientMetaConfig.LootBoxesConfig.LootBoxes.First(i => i.Id.Value == lootBox.Id).MaxItems.Value;

            var inventoryDescription = Model.Character.InventoryDescription;
            // Checks room for the largest possible drop: with 18 of 20 slots used and MaxItems 3,
            // 18 + 3 = 21 exceeds 20, so the inventory full window opens instead of a request.
            if (inventoryDescription.CurrentSize.Value + maxItems > inventoryDescription.Capacity.Value)
            {
                OnInventoryFull();
                return;
            }

            var parameters = new TryOpenChestParameters
            {
                CharacterId = Model.Character.Id.Value,
                LootBoxId = Model.ChestToOpen,
            };
            _tryOpenChestAction.Dispatch(parameters);
        }


        [Binding]
        public void Close()
        {
            _signedInAction.Dispatch(this);
        }


        #endregion
        protected override void OnViewHide()
        {
            base.OnViewHide();

            // Resets the backing fields directly, without notifications, so the next UpdateModel
            // sees a change and notifies again for Restart and, when a drop is present, for Open.
            _open = false;
            _restart = false;
        }


        #region Private methods

        /// <summary>
        /// Subscribed to the chest view's ClickAction in UpdateChest, so clicking the chest runs
        /// the same checks as the OpenChest command.
        /// </summary>
        private void ChestClick()
        {
            OpenChest();
        }


        private void OnInventoryFull()
        {
            _openInventoryFullWindowAction.Dispatch(Model.Character.InventoryDescription);
        }


        private void UpdateChest()
        {
            if (_chestId != Model.ChestToShow)
            {
                _chestId = Model.ChestToShow;

                // Unsubscribes from the outgoing chest view so that its clicks no longer reach
                // this window.
                if (_chestViewModel != null)
                    _chestViewModel.ClickAction -= ChestClick;

                // The provider mounts the chest at the "Chest" mounting point; a null result
                // leaves the window without a clickable chest.
                _chestViewModel = _chestViewsProvider.SetChest(_chestId, _mountingPointsProvider.Get("Chest"));

                if (_chestViewModel != null)
                {
                    _chestViewModel.UpdateModel(_lootboxesVisualsConfig.GetVisual(_chestId, _serverConfigModel).ContentIcon);
                    _chestViewModel.ClickAction += ChestClick;
                }
            }
        }


        private void UpdateDrop()
        {
            _chestItemViewModels.Clear();

            var drop = Model.Drop;
            if (drop != null)
            {
                // Shuffles a copy so the config list keeps its order while each drop gets a fresh
                // background order.
                var backgrounds = new List<Material>(_lootboxesConfig.ChestContentBackgrounds);
                backgrounds.Shuffle();

                var delay = _lootboxesConfig.ChestContentAppearanceDelay;
                for (var i = 0; i < drop.Items.Count; i++)
                {
                    // Item i appears after i times the configured delay and takes backgrounds in
                    // shuffled order, wrapping around: with 3 backgrounds, items 0 to 4 use
                    // backgrounds 0, 1, 2, 0, 1.
                    var chestItemViewModel = _chestItemViewModelFactory.Create(i * delay, backgrounds[i % backgrounds.Count]);
                    chestItemViewModel.UpdateModel(drop.Items[i]);

                    _chestItemViewModels.Add(chestItemViewModel);
                }
            }

            // Notifies even when there is no drop, so a cleared list also reaches the bindings.
            OnPropertyChanged(nameof(ChestItemViewModels));
        }


        #endregion
    }
}
