/*
 * Fetches the session character's rank state and copies it into the shared
 * PlayerCurrentLeagueModel, with the loader shown for the duration of the request. Both the error
 * path and the success path end by reporting RankPoints to analytics and dispatching the updated
 * signal with the caller's window. Listeners therefore run even when leagues are unavailable and
 * must check IsLeagueAvaliable.
 */
using Aftermath.Client.Analytics;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Models;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Leagues;
using Aftermath.Client.Services.Network;
using Aftermath.Client.Signals.Leagues;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Leagues
{
    public sealed class UpdateUserLeagueDataCommand : ICommand<IView>
    {
        private readonly IProtoRestService _metaService;
        private readonly SessionModel _sessionModel;
        private readonly PlayerCurrentLeagueModel _currentLeagueModel;
        private readonly LeagueStorage _leagueStorage;
        private readonly IOnUserLeagueDataUpdatedAction _onUserLeagueDataUpdated;
        private readonly IView _loaderWindow;
        private readonly IClientAnalytics _clientAnalytics;

        public UpdateUserLeagueDataCommand(IProtoRestService metaService, SessionModel sessionModel,PlayerCurrentLeagueModel currentLeagueModel, LeagueStorage leagueStorage,
                                           IOnUserLeagueDataUpdatedAction onUserLeagueDataUpdated, LoaderWindow loaderWindow, IClientAnalytics clientAnalytics)
        {
            _metaService = metaService;
            _sessionModel = sessionModel;
            _currentLeagueModel = currentLeagueModel;
            _leagueStorage = leagueStorage;
            _onUserLeagueDataUpdated = onUserLeagueDataUpdated;
            _loaderWindow = loaderWindow;
            _clientAnalytics = clientAnalytics;
        }

        public void Execute(IView window)
        {
            _loaderWindow.Show();
            _metaService.Request(new ClientToServer
                {
                    Request = new RequestEnvelope
                    {
                        GetRankState = new GetRankStateRequest
                        {
                            CharacterId = _sessionModel.Character.Id
                        }
                    }
                },
                responce =>
                {
                    _loaderWindow.Hide();
                    if (responce.Response.Error != null)
                    {
                        // On error only the availability flag changes. LeagueId, RankPoints and
                        // the other fields keep their earlier values, and those earlier RankPoints
                        // are what analytics receives.
                        _currentLeagueModel.IsLeagueAvaliable = false;
                    }
                    else
                    {
                        _currentLeagueModel.IsLeagueAvaliable = true;
                        // IsLeagueViewed is taken from LeagueStorage rather than from the
                        // response.
                        _currentLeagueModel.IsLeagueViewed = _leagueStorage.IsLeagueViewed;
                        var successRankState = responce.Response.Success.GetRankState;
                        _currentLeagueModel.LeagueId = successRankState.CurrentRank.Value;
                        // A non-null LastRankChange marks the league as changed, which is the flag
                        // OpenLeagueUpWindowCommand checks before doing anything.
                        _currentLeagueModel.IsLeagueChanged = successRankState.LastRankChange != null;
                        // Missing points are stored as 0.
                        _currentLeagueModel.RankPoints = successRankState.Points != null ? successRankState.Points.Value : 0;

                        // With no rank change, PreviousLeagueId and PreviousLeagueLootBoxReward
                        // keep values from earlier loads. OpenLeagueUpWindowCommand reads them
                        // only after checking IsLeagueChanged.
                        if (successRankState.LastRankChange != null)
                        {
                            _currentLeagueModel.PreviousLeagueId = successRankState.LastRankChange.PreviousRank.Value;
                            if (successRankState.LastRankChange.RewardLootBoxId != null)
                            {
                                _currentLeagueModel.PreviousLeagueLootBoxReward = successRankState.LastRankChange.RewardLootBoxId.Value;
                            }
                            else
                            {
                                // Reset to null so a reward from an earlier change is not offered
                                // again; OpenLeagueUpWindowCommand skips a null or empty reward.
                                _currentLeagueModel.PreviousLeagueLootBoxReward = null;
                            }
                        }
                    }

                    _clientAnalytics.TrackCurrentPlayerRaiting(_currentLeagueModel.RankPoints);
                    _onUserLeagueDataUpdated.Dispatch(window);
                });
        }
    }
}
