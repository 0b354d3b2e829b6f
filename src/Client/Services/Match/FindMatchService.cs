/*
 * Joins matchmaking on the meta server and reports the matched game through callbacks. FindMatch
 * stores the callbacks, subscribes to server notifications and connection status, and sends a join
 * request whose direct response is ignored. The result arrives later in one of two ways. A
 * MatchedToGame notification fills the shared MatchInfo and calls the success callback, while a
 * status change to false calls the failure callback. Either outcome, Leave and Dispose all detach
 * both handlers, so later notifications and status changes are ignored.
 */
using System;
using Aftermath.Client.Analytics;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Models;
using Aftermath.Client.Services.Network;

namespace Aftermath.Client.Services.Match
{
	public sealed class FindMatchService : IFindMatchService, IDisposable
	{
		/// <summary>
		/// The instance given at construction is filled in place on success and handed to the
		/// success callback, so every search reuses the same object.
		/// </summary>
		private readonly MatchInfo _matchInfo;
		private readonly IProtoNotificationService _metaNotifications;
		private readonly IProtoRestService _metaService;
		private readonly IMetaNetworkService _metaNetworkService;

		private Action<MatchInfo> _success;
		private Action _failure;
		private readonly SessionModel _sessionModel;
		private readonly IMatchMakerFunnelCollector _matchMakerFunnelCollector;
		/// <summary>
		/// Team size of the current search, copied into MatchInfo on success and reset to 0 when a
		/// search ends.
		/// </summary>
		private int _teamSize;
		/// <summary>
		/// When true the join request names _mapName as its preferred map; otherwise no map
		/// preference is sent.
		/// </summary>
		private readonly bool _hardLoadMap;
		private readonly string _mapName;

		public FindMatchService(MatchInfo matchInfo, IProtoNotificationService metaNotifications,
			IMetaNetworkService metaNetworkService, IProtoRestService metaService, SessionModel sessionModel,
			IMatchMakerFunnelCollector matchMakerFunnelCollector, bool hardLoadMap, string mapName)
		{
			_matchInfo = matchInfo;
			_metaNotifications = metaNotifications;
			_metaService = metaService;
			_metaNetworkService = metaNetworkService;
			_sessionModel = sessionModel;
			_matchMakerFunnelCollector = matchMakerFunnelCollector;
			_hardLoadMap = hardLoadMap;
			_mapName = mapName;
		}

		public void FindMatch(int teamSize, Action<MatchInfo> successCallback, Action failureCallback)
		{
			_success = successCallback;
			_failure = failureCallback;
			_teamSize = teamSize;
			// Handlers are attached before the request is sent, so a notification arriving right
			// after it is not missed.
			_metaNotifications.Notification += OnJoinMatch;
			_metaNetworkService.StatusChanged += OnStatusChanged;
			_matchMakerFunnelCollector.StartMatchMaking();

			// Stays null unless _hardLoadMap is set, in which case the request carries exactly one
			// preferred map.
			JoinMatchmakingRequest.Types.MapPreference mapPreference = null;

			if (_hardLoadMap)
			{
				mapPreference = new JoinMatchmakingRequest.Types.MapPreference();
				mapPreference.Preferred.Add(new MapId { Value = _mapName });
			}

			// The response callback does nothing: success or failure is learned only from the
			// MatchedToGame notification or a status drop.
			_metaService.Request(new ClientToServer
			{
				Request = new RequestEnvelope
				{
					JoinMatchmaking = new JoinMatchmakingRequest
					{
						TeamSize = teamSize,
						CharacterId = new CharacterId { Value = _sessionModel.Character.Id.Value },
						MapPreference = mapPreference
					}
				}
			}, response => { });
		}

		/// <summary>
		/// Callbacks are cleared and handlers removed before the leave request, so a match found
		/// while leaving is not reported; leaveCallback runs when the server answers.
		/// </summary>
		public void Leave(Action leaveCallback)
		{
			_success = null;
			_failure = null;
			_metaNotifications.Notification -= OnJoinMatch;
			_metaNetworkService.StatusChanged -= OnStatusChanged;
			_matchMakerFunnelCollector.LeaveMatchMaking();
			_metaService.Request(new ClientToServer
			{
				Request = new RequestEnvelope
				{
					LeaveMatchmaking = new LeaveMatchmakingRequest()
				}
			}, response => leaveCallback.SafeInvoke());
		}

		/// <summary>
		/// Ignores messages without a notification and any notification other than MatchedToGame.
		/// </summary>
		private void OnJoinMatch(ServerToClient serverToClient)
		{
			if (serverToClient.Notification == null)
			{
				return;
			}

			if (serverToClient.Notification.NotificationCase == Notification.NotificationOneofCase.MatchedToGame)
			{
				_matchMakerFunnelCollector.ReceivedGameInfo();
				_metaNotifications.Notification -= OnJoinMatch;
				_metaNetworkService.StatusChanged -= OnStatusChanged;

				MatchedToGame matchedNotification = serverToClient.Notification.MatchedToGame;
				_matchInfo.ApplicationName = matchedNotification.GameId.Value;
				// The address is "host:port"; for example host "game" with port 5055 gives
				// "game:5055".
				_matchInfo.ServerAddress = string.Format("{0}:{1}", matchedNotification.GameServer.Host,
					matchedNotification.GameServer.Port);
				_matchInfo.GamesPlayed = _sessionModel.PlayedGames;
				_matchInfo.GamesToUnlockGrenade = _sessionModel.GamesToUnlockGrenade;
				_matchInfo.MapName = matchedNotification.MapId.Value;
				_matchInfo.TeamSize = _teamSize;
				_success.SafeInvoke(_matchInfo);

				// Cleared after the callback so this search cannot report a second time.
				_success = null;
				_failure = null;
				_teamSize = 0;
			}
		}

		/// <summary>
		/// Only detaches the handlers; stored callbacks stay but no event can reach them.
		/// </summary>
		public void Dispose()
		{
			_metaNotifications.Notification -= OnJoinMatch;
			_metaNetworkService.StatusChanged -= OnStatusChanged;
		}

		/// <summary>
		/// Receives the meta service's up state: true is ignored, false ends the search with the
		/// failure callback.
		/// </summary>
		private void OnStatusChanged(bool status)
		{
			if (status)
			{
				return;
			}

			_metaNotifications.Notification -= OnJoinMatch;
			_metaNetworkService.StatusChanged -= OnStatusChanged;
			_failure.SafeInvoke();

			_success = null;
			_failure = null;
			_teamSize = 0;
		}
	}
}
