/*
 * Loads the global ranking from the server and shows it in the global tab of the leagues window.
 * Execute shows the loader and sends a GetGlobalRankTop request for the session character.
 * OnLoadedGlobalLeague hides the loader, then either dispatches the unavailable signal on error or
 * rebuilds GlobalLeagueModel.Players, sorts and numbers them, and switches the shared
 * LeaguesWindowModel to the global tab. Analytics count a view only when arriving from another
 * tab, because the flag is checked before it is set.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Presentation.ViewModels.Windows.Leagues;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Leagues;
using Aftermath.Client.Services.Network;
using Aftermath.Client.Signals.Leagues;
using Aftermath.IoC.Commands;
using Aftermath.Client.Analytics;
using Aftermath.Client.Presentation.ViewModels.Windows;

namespace Aftermath.Client.Commands.Leagues
{
    public sealed class OpenGlobalLeagueCommand : ICommand
    {
        private readonly LeaguesWindow _leaguesWindow;
        private readonly LeaguesWindowModel _leaguesWindowModel;
        private readonly GlobalLeagueModel _globalLeagueModel;
        private readonly IProtoRestService _metaService;
        private readonly SessionModel _sessionModel;
        private readonly IAccountIdService _accountIdService;
        private readonly IView _loaderWindow;
        private readonly ILeaguesUnavaliableSignalAction _leaguesUnavaliableSignal;
        private readonly LeagueAnalyticData _leagueAnalyticData;

        public OpenGlobalLeagueCommand(LeaguesWindow leaguesWindow,LeaguesWindowModel leaguesWindowModel,GlobalLeagueModel globalLeagueModel, IProtoRestService metaService,
                                       SessionModel sessionModel,IAccountIdService accountIdService,LoaderWindow loaderWindow, ILeaguesUnavaliableSignalAction leaguesUnavaliableSignal, LeagueAnalyticData leagueAnalyticData)
        {
            _leaguesWindow = leaguesWindow;
            _leaguesWindowModel = leaguesWindowModel;
            _globalLeagueModel = globalLeagueModel;
            _metaService = metaService;
            _sessionModel = sessionModel;
            _accountIdService = accountIdService;
            _loaderWindow = loaderWindow;
            _leaguesUnavaliableSignal = leaguesUnavaliableSignal;
            _leagueAnalyticData = leagueAnalyticData;
        }

        /// <summary>
        /// Needs _sessionModel.Character to be set; its Id goes into the request unchanged.
        /// </summary>
        public void Execute()
        {
            _loaderWindow.Show();
            _metaService.Request(new ClientToServer
                {
                    Request = new RequestEnvelope
                    {
                        GetGlobalRankTop = new GetGlobalRankTopRequest
                        {
                            CharacterId = _sessionModel.Character.Id
                        }
                    }
                },
                OnLoadedGlobalLeague);
        }

        private void OnLoadedGlobalLeague(ServerToClient serverToClient)
        {
            _loaderWindow.Hide();
            // On error the existing players list and tab flags are left untouched and only the
            // unavailable signal is dispatched.
            if (serverToClient.Response.Error != null)
            {
                _leaguesUnavaliableSignal.Dispatch();
            }
            else
            {
                var leagueInfo = serverToClient.Response.Success.GetGlobalRankTop;

                // A new list replaces the old one rather than clearing it, so code still holding
                // the previous list keeps the old entries.
                _globalLeagueModel.Players = new List<LeaguePlayer>();
                var currentId = _accountIdService.Get();
                foreach (var member in leagueInfo.Members)
                {
                    // Members with an empty name or class id are dropped entirely: they are
                    // neither listed nor numbered.
                    var isEmptyName = string.IsNullOrEmpty(member.Name);
                    var isEmptyClassId = string.IsNullOrEmpty(member.ClassId.Value);
                    if (isEmptyClassId || isEmptyName)
                        continue;

                    // Members without Points score 0 and get HasPosition false, which the sort
                    // uses to place them after every ranked member. The current player must match
                    // both the account id and the session character's class id.
                    var leaguePlayer = new LeaguePlayer
                    {
                        Name = member.Name,
                        ClassId = member.ClassId.Value,
                        ScorePoints = member.Points != null ? member.Points.Value : 0,
                        IsCurrentPlayer = currentId == member.AccountId.Value && member.ClassId.Value == _sessionModel.Character.ClassId.Value,
                        HasPosition = member.Points !=null,
                    };

                    _globalLeagueModel.Players.Add(leaguePlayer);
                }

                // Example: Bob 80, alice 80, Cat 50 and Dan without points sort to alice, Bob,
                // Cat, Dan. The loop below numbers them 1 to 4, so unranked members still get
                // positions after the ranked ones.
                _globalLeagueModel.Players.Sort(SortLeague);

                for (var i = 0; i < _globalLeagueModel.Players.Count; i++)
                    _globalLeagueModel.Players[i].Position = i + 1;

                if (!_leaguesWindowModel.IsGlobalLeagueActive)
                    _leagueAnalyticData.GlobalRankSeen++;

                _leaguesWindowModel.IsMyLeagueActive = false;
                _leaguesWindowModel.IsGlobalLeagueActive = true;
                _leaguesWindowModel.IsLeaguesListActive = false;
                _leaguesWindow.UpdateModel(_leaguesWindowModel);
                _leaguesWindow.Show();
            }
        }

        /// <summary>
        /// Comparison for List.Sort. Ranked members come first, ordered by descending ScorePoints
        /// because the CompareTo operands are swapped. Ties on score, and pairs of unranked
        /// members, fall back to a case-insensitive ordinal name compare.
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
