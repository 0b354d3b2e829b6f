/*
 * Hides the calling window, broadcasts the current match results model and shows the results
 * window in a loading state. It then asks the rewards service to load the rewards for the model's
 * GameId. On success the rewards are stored on the model, the model is broadcast again and loading
 * ends. On timeout loading ends and the window is marked as having no rewards. The window's two
 * flags therefore go from loading to loaded, or from loading to unavailable.
 */
using System.Collections.Generic;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.Models;
using Aftermath.Client.Models.PostCombat;
using Aftermath.Client.Models.Rewards;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.PostCombat
{
	public sealed class OpenMatchResultsWindowCommand : ICommand<IView>
	{
		private readonly MatchResultsModel _matchResultsModel;
		private readonly MatchResultsWindow _matchResultsWindow;
		private readonly IMatchResultsModelUpdatedAction _matchResultsModelUpdatedAction;
		private readonly IMatchRewardsService _matchRewardsService;

		public OpenMatchResultsWindowCommand(MatchResultsModel matchResultsModel, MatchResultsWindow matchResultsWindow,
			IMatchResultsModelUpdatedAction matchResultsModelUpdatedAction, IMatchRewardsService matchRewardsService)
		{
			_matchResultsModel = matchResultsModel;
			_matchResultsWindow = matchResultsWindow;
			_matchResultsModelUpdatedAction = matchResultsModelUpdatedAction;
			_matchRewardsService = matchRewardsService;
		}

		private void Execute(IView window)
		{
			if (window != null)
				window.Hide();

			_matchResultsModelUpdatedAction.Dispatch(_matchResultsModel);

			// Both flags are reset before Show, so a window reused after an earlier timeout does
			// not still show the unavailable state.
			_matchResultsWindow.IsRewardsLoading = true;
			_matchResultsWindow.IsRewardsUnavaliable = false;
			_matchResultsWindow.Show();

			// The callbacks run later, and until one of them fires the window stays in the loading
			// state.
			_matchRewardsService.LoadRewards(_matchResultsModel.GameId, OnRewardsLoaded, OnRewardsLoadingTimeout);
		}

		private void OnRewardsLoaded(List<RewardModel> rewardModels)
		{
			// The new list replaces any rewards the model already held, and the second dispatch
			// lets views pick it up.
			_matchResultsModel.Rewards = rewardModels;

			_matchResultsModelUpdatedAction.Dispatch(_matchResultsModel);
			
			// Loading ends only after the dispatch, so the rewards reach the views first.
			_matchResultsWindow.IsRewardsLoading = false;
		}

		private void OnRewardsLoadingTimeout()
		{
			_matchResultsWindow.IsRewardsLoading = false;
			_matchResultsWindow.IsRewardsUnavaliable = true;
		}

		void ICommand<IView>.Execute(IView window)
		{
			Execute(window);
		}
	}
}
