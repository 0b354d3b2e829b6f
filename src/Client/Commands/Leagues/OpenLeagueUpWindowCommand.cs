/*
 * Fills LeagueUpModel from the player's current and previous league and shows the league-up
 * window. It does this only while PlayerCurrentLeagueModel reports a league change; otherwise it
 * returns before loading anything. Both league ids are looked up in freshly loaded balance data.
 */
using System.Collections.Generic;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Models.Rewards;
using Aftermath.Client.Presentation.ViewModels.Windows.Leagues;
using Aftermath.Client.Services.Leagues;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Leagues
{
    public sealed class OpenLeagueUpWindowCommand : ICommand
    {
        private readonly LeagueUpWindow _leagueUpWindow;
        private readonly LeagueUpModel _leagueUpModel;
        private readonly LeagueBalanceDataProvider _balanceDataProvider;
        private readonly PlayerCurrentLeagueModel _playerCurrentLeagueModel;

        public OpenLeagueUpWindowCommand(LeagueUpWindow leagueUpWindow, LeagueUpModel leagueUpModel,
            LeagueBalanceDataProvider balanceDataProvider, PlayerCurrentLeagueModel playerCurrentLeagueModel)
        {
            _leagueUpWindow = leagueUpWindow;
            _leagueUpModel = leagueUpModel;
            _balanceDataProvider = balanceDataProvider;
            _playerCurrentLeagueModel = playerCurrentLeagueModel;
        }

        public void Execute()
        {
            if (!_playerCurrentLeagueModel.IsLeagueChanged)
                return;
            var balanceData = _balanceDataProvider.LoadLeagueBalanceData();
            var leagueData = balanceData.GetCurrentLeague(_playerCurrentLeagueModel.LeagueId);
            var oldLeagueData = balanceData.GetCurrentLeague(_playerCurrentLeagueModel.PreviousLeagueId);
            // Compares score barriers: moving from a barrier of 100 to one of 200 gives true, and
            // 200 to 100 gives false. Equal barriers also give false.
            _leagueUpModel.IsUpLeague = leagueData.ScoresBarrier > oldLeagueData.ScoresBarrier;
            _leagueUpModel.NewLeaguePoints = leagueData.ScoresBarrier;
            _leagueUpModel.NewLeagueId = _playerCurrentLeagueModel.LeagueId;
            // A fresh reward list is built on each run, so rewards from an earlier change never
            // carry over. It holds at most one loot box, with count 1, and only when the previous
            // league left a non-empty reward id.
            _leagueUpModel.RewardModels = new List<RewardModel>();

            if (!string.IsNullOrEmpty(_playerCurrentLeagueModel.PreviousLeagueLootBoxReward))
            {
                _leagueUpModel.RewardModels.Add(new LootboxRewardModel(RewardType.Lootbox , _playerCurrentLeagueModel.PreviousLeagueLootBoxReward, 1));
            }

            _leagueUpWindow.UpdateModel(_leagueUpModel);
            _leagueUpWindow.Show();
        }
    }
}
