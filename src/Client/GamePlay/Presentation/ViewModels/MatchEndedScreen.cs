/*
 * Window with no model data of its own. It exposes the injected score view model and the
 * localization service so the match-end screen can bind to them.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Localization;
using UnityWeld.Binding;

namespace Aftermath.Client.GamePlay.Presentation.ViewModels
{
    [Binding]
    public sealed class MatchEndedScreen : Window<EmptyModel>
    {
        /// <summary>
        /// Handed to the screen's bindings as it is. This class never updates it.
        /// </summary>
        private readonly ScoreViewModel _scoreViewModel;
        private readonly ILocalizationService _localizationService;

        public MatchEndedScreen(IView view, IViewModelBinding binding, ScoreViewModel scoreViewModel, ILocalizationService localizationService) : base(view, binding)
        {
            _scoreViewModel = scoreViewModel;
            _localizationService = localizationService;
        }
        
       [Binding]
       public ScoreViewModel ScoreViewModel => _scoreViewModel;

       [Binding]
       public ILocalizationService LocalizationService => _localizationService;
    }
}
