/*
 * Fills the my league tab. UpdateModel rebuilds the standings rows and pads them with stub rows up
 * to a minimum length. It then reads the player's current league and the next league's threshold
 * to drive the progress display. League visuals come from LeaguesConfig by id, while the next
 * league and its ScoresBarrier come from the balance data in the model. The scroll position is
 * reset on each update.
 */
using System.Collections.Generic;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs.Leaderboards;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Windows.Leagues
{
	[Binding]
	public sealed class MyLeagueViewModel : ViewModel<MyLeagueModel>
	{
		private readonly LeaguePlayerViewModel.Factory _playerFactory;
		private readonly LeaguesConfig _leaguesConfig;
		private readonly ILocalizationService _localizationService;
		/// <summary>
		/// Injected minimum row count: fewer real players are padded with stubs, and more players
		/// are shown as they are.
		/// </summary>
		private readonly int _topPlayersListMinLength;
		private readonly List<LeaguePlayerViewModel> _leaguePlayersViewModels = new List<LeaguePlayerViewModel>();
		
		private bool _isNextLeagueExist;

		public MyLeagueViewModel(LeaguePlayerViewModel.Factory playerFactory, LeaguesConfig leaguesConfig,
			ILocalizationService localizationService, int topPlayersListMinLength)
		{
			_playerFactory = playerFactory;
			_leaguesConfig = leaguesConfig;
			_localizationService = localizationService;
			_topPlayersListMinLength = topPlayersListMinLength;
		}

		[Binding]
		public ILocalizationService LocalizationService => _localizationService;

		[Binding]
		public ICollection<LeaguePlayerViewModel> LeaguePlayersViewModels => new List<LeaguePlayerViewModel>(_leaguePlayersViewModels);

		[Binding]
		public string CurrentLeagueTitle { get; private set; }

		[Binding]
		public int CurrentPoints { get; private set; }

		/// <summary>
		/// Ratio of current points to the next league's threshold: 150 of 600 gives 0.25. It is 0
		/// when there is no next league, and no division happens then. The result is not clamped.
		/// </summary>
		[Binding]
		public float CurrentPointsProgress => IsNextLeagueExist ? (float)CurrentPoints / (float)NextLeaguePoints : 0.0f;

		[Binding]
		public Sprite CurrentLeagueIcon { get; private set; }
		
		[Binding]
		public Sprite CurrentLeagueIconBack { get; private set; }

		[Binding]
		public bool IsNextLeagueExist
		{
			get => _isNextLeagueExist;
			private set
			{
				if (_isNextLeagueExist != value)
				{
					_isNextLeagueExist = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Packs current and next points as one pair, for example (150, 600), for a binding that
		/// needs both numbers.
		/// </summary>
		[Binding]
		public KeyValuePair<object, object> CurrentNextPoints => new KeyValuePair<object, object>(CurrentPoints, NextLeaguePoints);

		[Binding]
		public string NextLeagueTitle { get; private set; }

		[Binding]
		public int NextLeaguePoints { get; private set; }

		[Binding]
		public Vector2 ScrollPosition { get; set; }

		public override void UpdateModel(MyLeagueModel model)
		{
			base.UpdateModel(model);
			_leaguePlayersViewModels.Clear();
			foreach (var player in Model.Players)
			{
				var viewModel = _playerFactory.Create();
				viewModel.UpdateModel(player);
				_leaguePlayersViewModels.Add(viewModel);
			}
			// Stubs continue the numbering after the real rows: with 3 players and a minimum of
			// 10, stubs get positions 4 through 10. With 10 or more players the loop does not run.
			for (var i = Model.Players.Count; i < _topPlayersListMinLength; i++)
			{
				var viewModel = _playerFactory.Create();
				viewModel.UpdateModel(new LeaguePlayer
				{
					Position = i + 1,
					IsStub = true,
					HasPosition = true
				});
				_leaguePlayersViewModels.Add(viewModel);
			}
			OnPropertyChanged(nameof(LeaguePlayersViewModels));
			
			// The title holds the config's localization key, not display text.
			var currentPlayerLeague = _leaguesConfig.GetLeague(Model.CurrentPlayer.LeagueId);
			CurrentLeagueTitle = currentPlayerLeague.IdLocalizationKey;
			CurrentPoints = Model.CurrentPlayer.ScorePoints;
			CurrentLeagueIcon = currentPlayerLeague.BigIcon;
			CurrentLeagueIconBack = currentPlayerLeague.Background;
			OnPropertiesChanged("CurrentLeagueTitle", "CurrentPoints", "CurrentLeagueIcon", "CurrentLeagueIconBack");
			
			// When there is no next league (null), only IsNextLeagueExist changes; NextLeagueTitle
			// and NextLeaguePoints keep their previous values.
			var nextLeague = Model.LeaguesBalanceData.GetNextLeague(Model.CurrentPlayer.LeagueId);
			if (nextLeague != null)
			{
				IsNextLeagueExist = true;
				var nextPlayerLeague = _leaguesConfig.GetLeague(nextLeague.Id);
				NextLeagueTitle = nextPlayerLeague.IdLocalizationKey;
				NextLeaguePoints = nextLeague.ScoresBarrier;
				// CurrentPointsProgress and CurrentNextPoints depend on both CurrentPoints and
				// NextLeaguePoints, so they are announced only after both are set.
				OnPropertiesChanged("CurrentNextPoints", "CurrentPointsProgress", "NextLeagueTitle", "NextLeaguePoints");
			}
			else
			{
				IsNextLeagueExist = false;
			}
			// Set on every update, with an explicit notification because the auto-property raises
			// none itself.
			ScrollPosition = Vector2.one;
			OnPropertyChanged(nameof(ScrollPosition));
		}
	}
}
