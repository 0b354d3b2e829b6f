/*
 * Presents a finished match: it feeds the score and leaderboard child view models from the match
 * results model and builds one reward view model per reward. On each model update, a copy of the
 * score data goes to both child view models. The reward list is then rebuilt and the view is told
 * it changed. Clicking the window dispatches the "results viewed" action.
 */
using System.Collections.Generic;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models.PostCombat;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels.Rewards;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals.PostCombat;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Windows {
	[Binding]
	public sealed class MatchResultsWindow : Window<MatchResultsModel> {

		#region Fields

		readonly ILocalizationService _localizationService;
		readonly IMatchResultsViewedAction _matchResultsViewedAction;
		readonly RewardViewModel.RewardViewModelsFactory _rewardViewModelsFactory;

		/// <summary>
		/// Rebuilt from scratch on every model update; bindings only see copies of it through
		/// RewardViewModels.
		/// </summary>
		readonly List<RewardViewModel> _rewardViewModels = new List<RewardViewModel>();

		bool _isRewardsLoading;
		bool _isRewardsUnavaliable;

		#endregion

		/// <summary>
		/// The score and leaderboard child view models are created once here and reused by every
		/// later UpdateModel call.
		/// </summary>
		public MatchResultsWindow(
			IView view,
			IViewModelBinding binding,
			ScoreViewModel.Factory scoreViewModelFactory,
			LeaderboardViewModel.Factory leaderboardViewModelFactory,
			ILocalizationService localizationService,
			RewardViewModel.RewardViewModelsFactory rewardViewModelsFactory,
			IMatchResultsViewedAction mathMatchResultsViewedAction) : base(view, binding) {

			_localizationService = localizationService;
			_rewardViewModelsFactory = rewardViewModelsFactory;
			_matchResultsViewedAction = mathMatchResultsViewedAction;

			ScoreViewModel = scoreViewModelFactory.Create();
			LeaderboardViewModel = leaderboardViewModelFactory.Create();
		}

		#region Properties

		[Binding]
		public ScoreViewModel ScoreViewModel { get; private set; }

		[Binding]
		public LeaderboardViewModel LeaderboardViewModel { get; private set; }

		/// <summary>
		/// Both flag setters raise a change notification only when the value actually changes.
		/// </summary>
		[Binding]
		public bool IsRewardsLoading {
			get {
				return _isRewardsLoading;
			}
			set {
				if (_isRewardsLoading != value) {
					_isRewardsLoading = value;
					OnPropertyChanged("IsRewardsLoading");
				}
			}
		}

		[Binding]
		public bool IsRewardsUnavaliable {
			get {
				return _isRewardsUnavaliable;
			}
			set {
				if (_isRewardsUnavaliable != value) {
					_isRewardsUnavaliable = value;
					OnPropertyChanged("IsRewardsUnavaliable");
				}
			}
		}

		[Binding]
		public ICollection<RewardViewModel> RewardViewModels => new List<RewardViewModel>(_rewardViewModels);

		[Binding]
		public ILocalizationService LocalizationService => _localizationService;

		#endregion

		#region Methods

		public override void UpdateModel(MatchResultsModel model) {
			base.UpdateModel(model);

			// Copies four fields of Model.Score into a new GamePlay ScoreModel, and the same
			// instance goes to both child view models.
			GamePlay.Models.ScoreModel normalizedScoreModel = new GamePlay.Models.ScoreModel {
				LocalPlayerId = Model.Score.LocalPlayerId,
				Teammates = Model.Score.Teammates,
				Opponents = Model.Score.Opponents,
				Players = Model.Score.Players
			};

			ScoreViewModel.UpdateModel(normalizedScoreModel);
			LeaderboardViewModel.UpdateModel(normalizedScoreModel);

			UpdateRewardsList();
		}

		void UpdateRewardsList() {
			// Clearing first keeps the previous match's rewards out of the list. When
			// Model.Rewards is null the list stays empty, but the change is still announced below.
			_rewardViewModels.Clear();

			List<Models.Rewards.RewardModel> rewards = Model.Rewards;

			if (rewards != null) {
				for (int i = 0; i < rewards.Count; i++) {
					var rewardModel = rewards[i];

					// The factory chooses which reward view model to create from the reward's
					// type, and each one is then filled from its model.
					var viewModel = _rewardViewModelsFactory.Create(rewardModel.RewardType);
					viewModel.UpdateModel(rewardModel);

					_rewardViewModels.Add(viewModel);
				}
			}

			OnPropertyChanged("RewardViewModels");
		}

		[Binding]
		public void OnClick() {
			// Dispatches with no arguments and does not close the window itself.
			_matchResultsViewedAction.Dispatch();
		}

		#endregion
	}
}
