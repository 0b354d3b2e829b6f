/*
 * Loads the player's local league group from the server and shows it in the my-league tab. Execute
 * stores balance data in MyLeagueModel, shows the loader and sends a GetLocalRankGroup request.
 * OnLoadMyLeagueData hides the loader and, on error, dispatches the unavailable signal. On success
 * it builds, sorts and numbers the player list, records the current player, switches the shared
 * LeaguesWindowModel to this tab and clears the league-changed flag. Filtering and ordering match
 * the global ranking command.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Presentation.ViewModels.Windows.Leagues;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Leagues;
using Aftermath.Client.Services.Network;
using Aftermath.Client.Signals.Leagues;
using Aftermath.IoC.Commands;
using Aftermath.Client.Analytics;

namespace Aftermath.Client.Commands.Leagues
{
    public sealed class OpenMyLeaguesCommand : ICommand
    {
        private readonly LeaguesWindow _leaguesWindow;
        private readonly LeaguesWindowModel _leaguesWindowModel;
        private readonly MyLeagueModel _myLeagueModel;
        private readonly PlayerCurrentLeagueModel _playerCurrentLeague;
        private readonly LeagueBalanceDataProvider _leagueBalanceDataProvider;
        private readonly IProtoRestService _metaService;
        private readonly SessionModel _sessionModel;
        private readonly IAccountIdService _accountIdService;
        private readonly IView _loaderWindow;
        private readonly ILeaguesUnavaliableSignalAction _leaguesUnavaliableSignal;
        private readonly LeagueAnalyticData _leagueAnalyticData;

        public OpenMyLeaguesCommand(LeaguesWindow leaguesWindow,LeaguesWindowModel leaguesWindowModel, MyLeagueModel myLeagueModel, 
                                   PlayerCurrentLeagueModel playerCurrentLeague,LeagueBalanceDataProvider leagueBalanceDataProvider,IProtoRestService metaService,
                                   SessionModel sessionModel, IAccountIdService accountIdService, LoaderWindow loaderWindow, ILeaguesUnavaliableSignalAction leaguesUnavaliableSignal, LeagueAnalyticData leagueAnalyticData)
        {
            _leaguesWindow = leaguesWindow;
            _leaguesWindowModel = leaguesWindowModel;
            _myLeagueModel = myLeagueModel;
            _playerCurrentLeague = playerCurrentLeague;
            _leagueBalanceDataProvider = leagueBalanceDataProvider;
            _metaService = metaService;
            _sessionModel = sessionModel;
            _accountIdService = accountIdService;
            _loaderWindow = loaderWindow;
            _leaguesUnavaliableSignal = leaguesUnavaliableSignal;
            _leagueAnalyticData = leagueAnalyticData;
        }

        public void Execute()
        {
            // Balance data is loaded synchronously before the loader appears, and it stays in
            // MyLeagueModel even if the request then fails.
            var balanceData = _leagueBalanceDataProvider.LoadLeagueBalanceData();
            _loaderWindow.Show();
            _myLeagueModel.LeaguesBalanceData = balanceData;

            _metaService.Request(new ClientToServer
                {
                    Request = new RequestEnvelope
                    {
                        GetLocalRankGroup = new GetLocalRankGroupRequest
                        {
                            CharacterId = _sessionModel.Character.Id
                        }
                    }
                },
                OnLoadMyLeagueData);
        }

        private void OnLoadMyLeagueData(ServerToClient serverToClient)
        {
            _loaderWindow.Hide();
            // On error the players list, CurrentPlayer, tab flags and IsLeagueChanged all keep
            // their previous values.
            if (serverToClient.Response.Error != null)
            {
                _leaguesUnavaliableSignal.Dispatch();
            }
            else
            {
                var leagueInfo = serverToClient.Response.Success.GetLocalRankGroup;

                _myLeagueModel.Players = new List<LeaguePlayer>();
                var currentId = _accountIdService.Get();
                // Every listed player is stamped with the group's RankId, so all entries from one
                // load share a league id.
                var leagueId = leagueInfo.RankId.Value;
                foreach (var member in leagueInfo.Members)
                {
                    // Members with an empty name or class id are skipped, so they can never become
                    // CurrentPlayer.
                    var isEmptyName = string.IsNullOrEmpty(member.Name);
                    var isEmptyClassId = string.IsNullOrEmpty(member.ClassId.Value);
                    if (isEmptyClassId || isEmptyName)
                        continue;

                    // A member is the current player only when both the account id and the session
                    // character's class id match. Members without Points get score 0 and
                    // HasPosition false.
                    var leaguePlayer = new LeaguePlayer
                    {
                        Name = member.Name,
                        ClassId = member.ClassId.Value,
                        ScorePoints = member.Points != null ? member.Points.Value : 0,
                        IsCurrentPlayer = currentId == member.AccountId.Value && member.ClassId.Value == _sessionModel.Character.ClassId.Value,
                        HasPosition = member.Points !=null,
                        LeagueId = leagueId
                    };

                    _myLeagueModel.Players.Add(leaguePlayer);
                    // CurrentPlayer is assigned only on a match, so if no member matches it keeps
                    // the value from an earlier load. If several members match, the last one wins.
                    if(leaguePlayer.IsCurrentPlayer)
                        _myLeagueModel.CurrentPlayer = leaguePlayer;
                }

                // Example: Bob 80, alice 80, Cat 50 and an unranked Dan sort to alice, Bob, Cat,
                // Dan and are numbered 1 to 4 by the loop below.
                _myLeagueModel.Players.Sort(SortLeague);

                for (var i = 0; i < _myLeagueModel.Players.Count; i++)
                    _myLeagueModel.Players[i].Position = i + 1;

                // The counter rises when arriving from another tab or after the window-closed
                // command cleared the flags, but not when this tab reloads.
                if (!_leaguesWindowModel.IsMyLeagueActive)
                    _leagueAnalyticData.MyRankSeen++;

                _leaguesWindowModel.IsMyLeagueActive = true;
                _leaguesWindowModel.IsGlobalLeagueActive = false;
                _leaguesWindowModel.IsLeaguesListActive = false;
                _leaguesWindow.UpdateModel(_leaguesWindowModel);
                _leaguesWindow.Show();

                // Viewing the player's own league clears IsLeagueChanged, which makes
                // OpenLeagueUpWindowCommand return early on its next run.
                SetLeagueChanged();
            }
        }

        private void SetLeagueChanged()
        {
            _playerCurrentLeague.IsLeagueChanged = false;
        }

        /// <summary>
        /// Same ordering as the global ranking: ranked members first by descending ScorePoints,
        /// then ties and unranked pairs by case-insensitive ordinal name.
        /// </summary>
        private static int SortLeague(LeaguePlayer player, LeaguePlayer leaguePlayer)
        {
            if (player.HasPosition && leaguePlayer.HasPosition)
            {
                var compareTo = leaguePlayer.ScorePoints.CompareTo(player.ScorePoints);
                return compareTo != 0 ? compareTo : String.Compare(player.Name, leaguePlayer.Name, StringComparison.OrdinalIgnoreCase);
            }
            else if (player.HasPosition && !leaguePlayer.HasPosition)
            {
                return -1;
            }
            else if (!player.HasPosition && leaguePlayer.HasPosition)
            {
                return 1;
            }
            else
            {
                return String.Compare(player.Name, leaguePlayer.Name, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
