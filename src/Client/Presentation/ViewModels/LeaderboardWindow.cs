/*
 * A window that exposes the leaderboard view model and the localization service to its bindings.
 * Both arrive through the constructor, while the view and binding are passed on to the Window
 * base.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Zenject;
using UnityWeld.Binding;
using Aftermath.Client.Services.Localization;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class LeaderboardWindow : Window<EmptyModel>
    {
        private readonly LeaderboardViewModel _leaderboardViewModel;
        private readonly ILocalizationService _localizationService;

        [Binding]
        public LeaderboardViewModel LeaderboardViewModel
        {
            // The same injected instance is returned on every read, so the view binds to one
            // leaderboard for the window's lifetime.
            get { return _leaderboardViewModel; }
        }

        [Binding] public ILocalizationService LocalizationService => _localizationService;

        public LeaderboardWindow(IView view, IViewModelBinding binding, LeaderboardViewModel leaderboardViewModel,
            ILocalizationService localizationService) : base(view, binding)
        {
            _leaderboardViewModel = leaderboardViewModel;
            _localizationService = localizationService;
        }
    }
}
