/*
 * Builds the ordered list of all leagues for the league list tab. UpdateModel creates one
 * LeagueViewModel per balance entry and flags the player's league. It then sorts the entries by
 * score threshold and selects the player's entry. Any change to CurrentLeagueSelected, whether
 * from the view or from UpdateModel, refreshes CurrentLeagueTitle from the view model at that
 * index.
 */
using System.Collections.Generic;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Services.Localization;
using Aftermath.IoC.View;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows.Leagues
{
	[Binding]
	public sealed class LeaguesListViewModel : ViewModel<LeaguesListModel>
	{
		private readonly LeagueViewModel.Factory _leagueFactory;
		private readonly ILocalizationService _localizationService;
		private readonly List<LeagueViewModel> _leagueViewModels = new List<LeagueViewModel>();
		/// <summary>
		/// Starts at -1 so that the first assignment in UpdateModel counts as a change and triggers
		/// UpdateCurrentLeague.
		/// </summary>
		private int _currentLeagueSelected = -1;

		public LeaguesListViewModel(LeagueViewModel.Factory leagueFactory, ILocalizationService localizationService)
		{
			_leagueFactory = leagueFactory;
			_localizationService = localizationService;
		}

		[Binding]
		public ICollection<LeagueViewModel> LeaguePlayersViewModels => new List<LeagueViewModel>(_leagueViewModels);

		[Binding]
		public int CurrentLeagueSelected
		{
			get => _currentLeagueSelected;
			set
			{
				if (_currentLeagueSelected != value)
				{
					_currentLeagueSelected = value;
					OnPropertyChanged();
					UpdateCurrentLeague();
				}
			}
		}

		[Binding]
		public string CurrentLeagueTitle { get; private set; }

		/// <summary>
		/// Falls back to 0 before any model is set.
		/// </summary>
		[Binding]
		public int CurrentPlayerScorePoints => Model != null ? Model.CurrentPlayer.ScorePoints : 0;

		[Binding]
		public ILocalizationService LocalizationService => _localizationService;

		public override void UpdateModel(LeaguesListModel model)
		{
			base.UpdateModel(model);
			_leagueViewModels.Clear();
			for (var i = 0; i < Model.LeaguesBalanceData.LeaguesData.Count; i++)
			{
				var leagueData = Model.LeaguesBalanceData.LeaguesData[i];
				var leagueViewModel = _leagueFactory.Create();
				leagueViewModel.UpdateModel(leagueData);
				leagueViewModel.SetPlayerLeague(leagueData.Id == Model.CurrentPlayer.LeagueId);
				_leagueViewModels.Add(leagueViewModel);
			}
			// Sorts ascending by ScorePoints, so thresholds 500, 0, 1500 end up as 0, 500, 1500
			// and index 0 is the lowest threshold.
			_leagueViewModels.Sort((viewModel, playerViewModel) =>
			{
				return viewModel.ScorePoints.CompareTo(playerViewModel.ScorePoints);
			});
			// Stays 0 if no league matches the player's LeagueId. With duplicate ids the last
			// match wins, because the loop does not break.
			var currentPlayerIndex = 0;
			for (var i = 0; i < _leagueViewModels.Count; i++)
			{
				if (_leagueViewModels[i].League.Id == Model.CurrentPlayer.LeagueId)
				{
					currentPlayerIndex = i;
				}
			}
			OnPropertiesChanged("LeaguePlayersViewModels", "CurrentPlayerScorePoints");
			// Set after sorting, so the index refers to the sorted order. Assigning the same index
			// as before raises nothing and skips the title refresh.
			CurrentLeagueSelected = currentPlayerIndex;
		}

		private void UpdateCurrentLeague()
		{
			// Only the upper bound is checked; an index past the end of the list leaves the title
			// unchanged.
			if (_leagueViewModels.Count > CurrentLeagueSelected)
			{
				CurrentLeagueTitle = _leagueViewModels[CurrentLeagueSelected].LeagueTitle;
				OnPropertyChanged(nameof(CurrentLeagueTitle));
			}
		}
	}
}
