/*
 * Drives the window shown after a league change. UpdateModel copies the new league's icon, title
 * key, points and direction from LeagueUpModel and LeaguesConfig, then rebuilds one
 * RewardViewModel per reward. Both close paths end in the private Close(string), which dispatches
 * ICloseLeagueUpWindowAction with the main window as the view. For OpenReward it also passes the
 * id of a lootbox to open. Each setter raises a change notification only when the value differs,
 * so an update with the same data stays quiet.
 */
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Models.Rewards;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels.Rewards;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals.Leagues;
using Aftermath.ClientConfigs.Leaderboards;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Windows.Leagues
{
	[Binding]
	public sealed class LeagueUpWindow : Window<LeagueUpModel>
	{
		/// <summary>
		/// Holds the injected MainWindow, which goes into the close parameters as the view instead
		/// of this window's own view.
		/// </summary>
		private readonly IView _mainWindow;
		private readonly RewardViewModel.RewardViewModelsFactory _rewardViewModelsFactory;
		private readonly ILocalizationService _localizationService;
		private readonly LeaguesConfig _leaguesConfig;
		private readonly ICloseLeagueUpWindowAction _closeLeagueUpWindowAction;
		/// <summary>
		/// Rebuilt from scratch on every UpdateModel; the bound getter hands out a copy, so the
		/// view cannot alter this list.
		/// </summary>
		private readonly List<RewardViewModel> _rewardViewModels = new List<RewardViewModel>();
		
		private bool _isRewardsLoading;
		private string _leagueName;
		private Sprite _leagueIcon;
		private int _newLeaguePoints;
		private bool _isRewardExist;
		private bool _isUpLeague;

		public LeagueUpWindow(IView view, IViewModelBinding binding, MainWindow mainWindow,
			RewardViewModel.RewardViewModelsFactory rewardViewModelsFactory,
			ILocalizationService localizationService,
			LeaguesConfig leaguesConfig,
			ICloseLeagueUpWindowAction closeLeagueUpWindowAction)
		: base(view, binding)
		{
			_mainWindow = mainWindow;
			_rewardViewModelsFactory = rewardViewModelsFactory;
			_localizationService = localizationService;
			_leaguesConfig = leaguesConfig;
			_closeLeagueUpWindowAction = closeLeagueUpWindowAction;
		}

		/// <summary>
		/// Creates a new list on each read, so the view gets a fresh collection after the
		/// RewardViewModels notification at the end of UpdateModel.
		/// </summary>
		[Binding]
		public ICollection<RewardViewModel> RewardViewModels => new List<RewardViewModel>(_rewardViewModels);

		[Binding]
		public ILocalizationService LocalizationService => _localizationService;

		/// <summary>
		/// Holds the league's localization key from the config, not display text; the localization
		/// service is exposed next to it for the view.
		/// </summary>
		[Binding]
		public string LeagueName
		{
			get => _leagueName;
			set
			{
				if (_leagueName != value)
				{
					_leagueName = value;
					OnPropertyChanged();
				}
			}
		}

		[Binding]
		public Sprite LeagueIcon
		{
			get => _leagueIcon;
			set
			{
				if (_leagueIcon != value)
				{
					_leagueIcon = value;
					OnPropertyChanged();
				}
			}
		}

		[Binding]
		public int NewLeaguePoints
		{
			get => _newLeaguePoints;
			set
			{
				if (_newLeaguePoints != value)
				{
					_newLeaguePoints = value;
					OnPropertyChanged();
				}
			}
		}

		[Binding]
		public bool IsRewardExist
		{
			get => _isRewardExist;
			set
			{
				if (_isRewardExist != value)
				{
					_isRewardExist = value;
					OnPropertyChanged();
				}
			}
		}

		[Binding]
		public bool IsUpLeague
		{
			get => _isUpLeague;
			set
			{
				if (_isUpLeague != value)
				{
					_isUpLeague = value;
					OnPropertyChanged();
				}
			}
		}

		[Binding]
		public void Close()
		{
			Close(null);
		}

		/// <summary>
		/// Uses the first reward that is a LootboxRewardModel. If there is none, the id is null and
		/// this behaves like Close. For example, rewards [gold, lootbox A, lootbox B] send A's id.
		/// </summary>
		[Binding]
		public void OpenReward()
		{
			var lootboxReward = Model.RewardModels.FirstOrDefault(m => m is LootboxRewardModel) as LootboxRewardModel;
			Close(lootboxReward?.LootboxId);
		}

		public override void UpdateModel(LeagueUpModel model)
		{
			base.UpdateModel(model);
			// Decided from the model's reward count before the list is rebuilt; an empty
			// RewardModels gives false.
			IsRewardExist = model.RewardModels.Count > 0;
			var leagueConfig = _leaguesConfig.GetLeague(model.NewLeagueId);
			LeagueIcon = leagueConfig.BigIcon;
			LeagueName = leagueConfig.IdLocalizationKey;
			NewLeaguePoints = model.NewLeaguePoints;
			IsUpLeague = model.IsUpLeague;
			// Old reward view models are dropped, not reused. The factory is keyed on RewardType,
			// so each reward kind gets its matching view model.
			_rewardViewModels.Clear();
			foreach (var reward in model.RewardModels)
			{
				var rewardViewModel = _rewardViewModelsFactory.Create(reward.RewardType);
				rewardViewModel.UpdateModel(reward);
				_rewardViewModels.Add(rewardViewModel);
			}
			// Raised once after the loop, so the view rebinds the whole list at once instead of
			// once per reward.
			OnPropertyChanged(nameof(RewardViewModels));
		}

		private void Close(string chestToOpen)
		{
			_closeLeagueUpWindowAction.Dispatch(new CloseLeagueUpWindowParameters()
			{
				View = _mainWindow,
				ChestToOpen = chestToOpen
			});
		}
	}
}
