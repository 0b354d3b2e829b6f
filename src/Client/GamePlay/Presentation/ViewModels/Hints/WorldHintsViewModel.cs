/*
 * Keeps a list of HintViewModel children in step with HintGameStateModel.ShowingWorldHints. Each
 * update matches incoming hints to existing children by id, creates missing children through the
 * factory, and updates every matched child. It then drops children whose hint is no longer shown.
 * The list property is announced only when membership changes, because each child announces its
 * own value changes. The three lists are fields that are cleared and reused on every call.
 */
using System.Collections.Generic;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Localization;
using UnityWeld.Binding;

namespace Aftermath.Client.GamePlay.Presentation.ViewModels.Hints
{
    [Binding]
    public class WorldHintsViewModel : Window<HintGameStateModel>
    {
        private readonly HintViewModel.Factory _hintsFactory;

        /// <summary>
        /// Bound list. New children are appended, so surviving hints keep their relative order.
        /// </summary>
        private readonly List<HintViewModel> _hintViewModels;
        private readonly List<HintViewModel> _updatedHints;
        private readonly List<HintViewModel> _needToDeleteHints;

        private readonly ILocalizationService _localizationService;

        public WorldHintsViewModel(IView view, IViewModelBinding binding,
            ILocalizationService localizationService, HintViewModel.Factory hintsFactory) : base(view, binding)
        {
            _hintsFactory = hintsFactory;
            _hintViewModels = new List<HintViewModel>();
            _updatedHints = new List<HintViewModel>();
            _needToDeleteHints = new List<HintViewModel>();
            _localizationService = localizationService;
        }

        [Binding]
        public List<HintViewModel> HintViewModels => _hintViewModels;

        [Binding]
        public ILocalizationService LocalizationService => _localizationService;

        public override void UpdateModel(HintGameStateModel model)
        {
            base.UpdateModel(model);

            // Set when a child is added or removed. It drives the single list notification at the
            // end.
            var isNeedToUpdateHintsList = false;
            
            _updatedHints.Clear();

            for (var i = 0; i < model.ShowingWorldHints.Count; i++)
            {
                var hint = model.ShowingWorldHints[i];

                var hintViewModel = default(HintViewModel);

                // Linear search by HintId. Two incoming hints with the same id resolve to the same
                // child, which ends up holding the later hint.
                for (var j = 0; j < _hintViewModels.Count; j++)
                {
                    if (_hintViewModels[j].HintId == hint.Id)
                    {
                        hintViewModel = _hintViewModels[j];
                        break;
                    }
                }

                // A new child has no HintId until UpdateModel below assigns one. After that, later
                // hints in this same pass can find it.
                if (hintViewModel == null)
                {
                    hintViewModel = _hintsFactory.Create();
                    _hintViewModels.Add(hintViewModel);
                    isNeedToUpdateHintsList = true;
                }

                hintViewModel.UpdateModel(hint);
                
                _updatedHints.Add(hintViewModel);
            }

            _needToDeleteHints.Clear();

            // Removal goes through a second list because removing from _hintViewModels inside this
            // foreach would invalidate the enumerator.
            foreach (var hintViewModel in _hintViewModels)
            {
                if (!_updatedHints.Contains(hintViewModel))
                {
                    _needToDeleteHints.Add(hintViewModel);
                }
            }

            for (var i = 0; i < _needToDeleteHints.Count; i++)
            {
                _hintViewModels.Remove(_needToDeleteHints[i]);
            }

            isNeedToUpdateHintsList |= _needToDeleteHints.Count > 0;
            
            if(isNeedToUpdateHintsList)
                OnPropertyChanged(nameof(HintViewModels));
        }
    }
}
