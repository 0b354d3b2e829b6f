/*
 * Gives a fixed reward of one league point through onSuccess at once, ignoring the game id and
 * never calling onTimeout.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Models.Rewards;

namespace Aftermath.Client.GamePlay.Services
{
	public sealed class LocalMatchRewardService : IMatchRewardsService
	{
		private static void LoadRewards(Action<List<RewardModel>> onSuccess)
		{
			var rewards = new List<RewardModel>
			{
				new LeaguePointsRewardModel(RewardType.LeaguePoints, 1)
			};

			onSuccess.SafeInvoke(rewards);
		}

		void IMatchRewardsService.LoadRewards(string gameId, Action<List<RewardModel>> onSuccess, Action onTimeout)
		{
			LoadRewards(onSuccess);
		}
	}
}
