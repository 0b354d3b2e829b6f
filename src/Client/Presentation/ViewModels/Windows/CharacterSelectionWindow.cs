/*
 * Drives the character selection window. Each model update rebuilds one item view model per slot
 * and marks the slot whose class matches the model's class id as selected. It also copies that
 * slot into a single SelectedViewModel that lives as long as the window and is created in the
 * constructor. Confirm either switches to the existing character of the selected class or asks to
 * create one. The remembered class id stops repeated refreshes of the selected item, and it is
 * cleared on hide so the next showing pushes the item again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityWeld.Binding;

using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Signals;

using Aftermath.Client.Services.Localization;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    [Binding]
    public sealed class CharacterSelectionWindow : Window<CharacterSelectionWindowModel>
    {
        private readonly    Zenject.IFactory<CharacterSelectionItemViewModel> _characterSelectionItemViewModelFactory;
        private readonly    ITryCreateCharacterAction                         _tryCreateCharacterAction;
        private readonly    ITryChangeCharacterAction                         _tryChangeCharacterAction;
        private readonly    ILocalizationService                              _localizationService;

        /// <summary>
        /// Rebuilt from scratch on every UpdateModel; bindings only ever see copies of it through
        /// ViewModels.
        /// </summary>
        private readonly    List<CharacterSelectionItemViewModel>            _viewModels = new List<CharacterSelectionItemViewModel>();
        /// <summary>
        /// Class id last pushed into SelectedViewModel; null after the view hides, so the next
        /// update always refreshes the selected item.
        /// </summary>
        private string                                                       _selectedClassId;

        #region Creators

        public CharacterSelectionWindow(
                IView view, 
                IViewModelBinding binding, 
                ITryCreateCharacterAction tryCreateCharacterAction,
                ITryChangeCharacterAction tryChangeCharacterAction,
                CharacterSelectionItemViewModel.Factory characterSelectionItemViewModelFactory,
                ILocalizationService localizationService) : base(view, binding)
        {
            _characterSelectionItemViewModelFactory = characterSelectionItemViewModelFactory;
            _tryCreateCharacterAction = tryCreateCharacterAction;
            _tryChangeCharacterAction = tryChangeCharacterAction;
            _localizationService = localizationService;

            // Created once and then updated in place, so the bound selected item keeps the same
            // instance across model updates.
            SelectedViewModel = characterSelectionItemViewModelFactory.Create();
        }
        #endregion

        #region Bindings

        /// <summary>
        /// Returns a new list on each read, so a bound consumer gets a snapshot and cannot change
        /// the internal list.
        /// </summary>
        [Binding]
        public ICollection<CharacterSelectionItemViewModel> ViewModels
                { get { return new List<CharacterSelectionItemViewModel>(_viewModels);  } }


        [Binding]
        public ILocalizationService LocalizationService =>  _localizationService;


        [Binding]
        public CharacterSelectionItemViewModel SelectedViewModel { get; private set; }


        /// <summary>
        /// True only when the model's class id is exactly "Stalker"; the two flags below compare
        /// against "Medic" and "Guardian" the same way.
        /// </summary>
        [Binding]
        public bool RogueDescVisible => Model.ClassId == "Stalker";


        [Binding]
        public bool MedicDescVisible => Model.ClassId == "Medic";


        [Binding]
        public bool TankDescVisible => Model.ClassId == "Guardian";


        [Binding]
        public Color SelectedCharacterColor => SelectedViewModel.Color;


        [Binding]
        public void Confirm()
        {
            // First needs a slot whose ClassId equals Model.ClassId and throws
            // InvalidOperationException if no slot matches.
            var slot1Class = Model.Slots.First(s => s.ClassId == Model.ClassId);

            var character = slot1Class.Character;
            // A filled slot means the class already has a character, so that character is switched
            // to; an empty slot triggers creation for the slot's class id.
            if (character != null) 
            {
                _tryChangeCharacterAction.Dispatch(character);
            }
            else
            {
                _tryCreateCharacterAction.Dispatch(slot1Class.ClassId);
            }
        }

        #endregion

        public override void UpdateModel(CharacterSelectionWindowModel model)
        {
            base.UpdateModel(model);

            // Each update discards the previous item view models and creates fresh ones from the
            // factory, one per slot, in slot order.
            _viewModels.Clear();
            Model.Slots.ForEach(s =>
                                {
                                    var character = s.Character;
                                    var viewModel = _characterSelectionItemViewModelFactory.Create();

                                    // An empty slot has no character, so its level and experience
                                    // are shown as 0.
                                    var csiModel = new CharacterSelectionItemModel
                                                   {
                                                       ClassId = s.ClassId,
                                                       Level = character != null ? character.LevelProgress.Level.Value : 0,
                                                       Experience = character != null ? character.LevelProgress.Experience.Value : 0,
                                                   };
                                    viewModel.UpdateModel(csiModel);

                                    _viewModels.Add(viewModel);

                                    // These returns only leave the lambda for the current slot,
                                    // not UpdateModel; slots of other classes stay unselected.
                                    if (s.ClassId != Model.ClassId) return;
                                    viewModel.Selected = true;

                                    // Skips the selected-item refresh when the same class was
                                    // already pushed, so a second update with an unchanged ClassId
                                    // raises no selection change.
                                    if (_selectedClassId == s.ClassId) return;
                                    _selectedClassId = s.ClassId;
                                    
                                    SelectedViewModel.UpdateModel(csiModel);
                                    OnPropertiesChanged(nameof(SelectedViewModel), nameof(SelectedCharacterColor));
                                });

            // Raised after the loop so that the rebuilt list and all three description flags are
            // read again together.
            OnPropertiesChanged(nameof(ViewModels), nameof(RogueDescVisible), nameof(MedicDescVisible), nameof(TankDescVisible));
        }
        protected override void OnViewHide()
        {
            base.OnViewHide();

            // Forgetting the pushed class makes the first UpdateModel after reopening refresh
            // SelectedViewModel, even for the same class.
            _selectedClassId = null;
        }
    }
}
