/*
 * Builds the global league leaderboard rows from the model's players in model order. It then pads
 * the list with numbered stub rows up to a configured minimum length, and after each rebuild sets
 * the scroll position to Vector2.one.
 */
using System.Collections.Generic;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Services.Localization;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows.Leagues
{
    [Binding]
    public class GlobalLeagueViewModel : ViewModel<GlobalLeagueModel>
    {
        private readonly LeaguePlayerViewModel.Factory _playerFactory;
        private readonly ILocalizationService _localizationService;
        private readonly int _topPlayersListMinLength;

        /// <summary>
        /// Rebuilt from scratch on each UpdateModel, so it holds no rows from an earlier model.
        /// </summary>
        private readonly List<LeaguePlayerViewModel> _leaguePlayersViewModels = new List<LeaguePlayerViewModel>();

        public GlobalLeagueViewModel(
            LeaguePlayerViewModel.Factory playerFactory, 
            ILocalizationService localizationService,
            int topPlayersListMinLength)
        {
            _playerFactory = playerFactory;
            _localizationService = localizationService;
            _topPlayersListMinLength = topPlayersListMinLength;
        }
        
        [Binding]
        public ILocalizationService LocalizationService => _localizationService;

        [Binding]
        public ICollection<LeaguePlayerViewModel> LeaguePlayersViewModels => new List<LeaguePlayerViewModel>(_leaguePlayersViewModels);

        [Binding]
        public Vector2 ScrollPosition { get; set; }

        /// <summary>
        /// Creates a fresh player view model for each real player, then for each missing position
        /// up to the minimum length. Bindings are notified once after the whole list is built.
        /// </summary>
        public override void UpdateModel(GlobalLeagueModel model)
        {
            base.UpdateModel(model);

            _leaguePlayersViewModels.Clear();
            foreach (var player in Model.Players)
            {
                var playerViewModel = _playerFactory.Create();
                playerViewModel.UpdateModel(player);
                _leaguePlayersViewModels.Add(playerViewModel);
            }
            
            // Stubs continue numbering after the real players. For example, 3 players with a
            // minimum of 10 add stubs at positions 4 through 10. If there are already 10 or more
            // players, no stubs are added.
            for (var i = Model.Players.Count; i < _topPlayersListMinLength; i++)
            {
                var playerViewModel = _playerFactory.Create();
                
                playerViewModel.UpdateModel(new LeaguePlayer
                {
                    Position = i + 1,
                    IsStub = true,
                    HasPosition = true
                });
                
                _leaguePlayersViewModels.Add(playerViewModel);
            }
            
            OnPropertyChanged(nameof(LeaguePlayersViewModels));

            // Vector2.one is set on every update, and the notification pushes it to the bound
            // scroll view.
            ScrollPosition = Vector2.one;
            OnPropertyChanged(nameof(ScrollPosition));
        }
    }
}
