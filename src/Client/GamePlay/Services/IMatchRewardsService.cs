/*
 * Loads a match's rewards by game id, reporting either the reward list or a timeout.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Models.Rewards;

namespace Aftermath.Client.GamePlay.Services
{
    public interface IMatchRewardsService
    {
        void LoadRewards(string gameId, Action<List<RewardModel>> onSuccess, Action onTimeout);
    }
}
