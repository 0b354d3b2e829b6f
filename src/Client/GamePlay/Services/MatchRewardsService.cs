/*
 * Polls the meta service for a game's result until it carries a rank reward or a deadline passes,
 * then turns it into reward models for the callers. Calls for the game already loading add their
 * callbacks to shared multicast delegates and share one polling loop. A call for a different game
 * while loading gets null at once. Each poll is a coroutine on the async processor, retries wait
 * NextAttemptDelay, and the deadline uses realtimeSinceStartup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Models.PostCombat;
using Aftermath.Client.Models.Rewards;
using Aftermath.Client.Services.Network;
using Aftermath.ClientConfigs.PostCombat;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Services
{
	public class MatchRewardsService : IMatchRewardsService
	{
		private readonly MatchResultsModel _matchResultsModel;
		private readonly IProtoRestService _metaService;
		private readonly IAsyncProcessor _asyncProcessor;
		private readonly float _waitingTimeout;
		private readonly float _nextAttemptDelay;

		private string _gameId;
		private float _finishTime;
		private Action<List<RewardModel>> _onSuccess;
		private Action _onTimeout;
		/// <summary>
		/// True from the first request until success or timeout; it guards the single polling loop
		/// and the meaning of _gameId.
		/// </summary>
		private bool _loading;

		public MatchRewardsService(MatchResultsModel matchResultsModel,
			IProtoRestService metaService,
			IAsyncProcessor asyncProcessor, PostCombatConfig postCombatConfig)
		{
			_matchResultsModel = matchResultsModel;
			_metaService = metaService;
			_asyncProcessor = asyncProcessor;
			_waitingTimeout = postCombatConfig.RewardsWaitingTimeout;
			_nextAttemptDelay = postCombatConfig.NextAttemptDelay;
		}

		private void LoadRewards(string gameId, Action<List<RewardModel>> onSuccess, Action onTimeout)
		{
			// Only one game is polled at a time, so a request for another game is answered with
			// null instead of being queued.
			if (_loading && _gameId != gameId)
			{
				onSuccess.SafeInvoke(null);
				return;
			}

			_onSuccess += onSuccess;
			_onTimeout += onTimeout;

			if (!_loading)
			{
				_gameId = gameId;

				_loading = true;
				// With a 10-second timeout started at realtime 100, polling continues until 110.
				_finishTime = Time.realtimeSinceStartup + _waitingTimeout;

				// A wait of 0 skips the WaitForSeconds, so the first request is sent in the
				// coroutine's first step.
				_asyncProcessor.StartCoroutine(PullMatchResults(0));
			}
		}

		public IEnumerator PullMatchResults(float waitSeconds)
		{
			if (waitSeconds > 0) yield return new WaitForSeconds(waitSeconds);

			var request = new ClientToServer
			{
				Request = new RequestEnvelope
				{
					GetGameResult = new GetGameResultRequest
					{
						GameId = new GameId { Value = _gameId }
					}
				}
			};

			_metaService.Request(request, LoadRewardsResult);
		}

		private void LoadRewardsResult(ServerToClient responce)
		{
			if (responce.Response.Success?.GetGameResult != null)
			{
				var result = responce.Response.Success.GetGameResult;
				// Only a played game with a rank reward is final; any other response, including a
				// failure, goes to the retry or timeout path below.
				if (result.ResultCase == GetGameResultResponse.ResultOneofCase.GamePlayed &&
					result.GamePlayed.RankReward != null)
				{
					var rewards = new List<RewardModel>();
					if (result.GamePlayed.GameReward.DailyLootBox != null)
					{
						rewards.Add(new LootboxRewardModel(RewardType.Lootbox,
							result.GamePlayed.GameReward.DailyLootBox.Value, 1));
					}

					if (result.GamePlayed.GameReward.ExperienceReward != null)
					{
						var xpIncrement = result.GamePlayed.GameReward.ExperienceReward.Reward.Value;
						// Only a positive increment adds an entry. Level and experience come from
						// MatchResultsModel.Character, which MatchResultsState fills.
						if (xpIncrement > 0)
						{
							var lvlProgress = _matchResultsModel.Character.LevelProgress;
							rewards.Add(new XpRewardModel
							{
								Level = lvlProgress.Level.Value,
								Value = lvlProgress.Experience.Value,
								Increment = xpIncrement
							});
						}
					}

					if (result.GamePlayed.RankReward.RankPointsDelta != null)
					{
						rewards.Add(new LeaguePointsRewardModel(RewardType.LeaguePoints,
							result.GamePlayed.RankReward.RankPointsDelta.Delta));
					}

					// The callbacks are copied and the state is cleared before invoking, so a
					// callback can start a new load without its own handlers being wiped.
					var onSuccessCallback = _onSuccess;
					_onSuccess = null;
					_onTimeout = null;
					_loading = false;
					onSuccessCallback.SafeInvoke(rewards);
					return;
				}
			}

			// With the deadline at 110, a response at 109.5 schedules one more poll after
			// NextAttemptDelay. A response at 110.2 ends with the timeout.
			if (Time.realtimeSinceStartup <= _finishTime)
			{
				_asyncProcessor.StartCoroutine(PullMatchResults(_nextAttemptDelay));
				return;
			}

			// On timeout the success callbacks are dropped and only the timeout callbacks run.
			var onTimeoutCallback = _onTimeout;
			_onSuccess = null;
			_onTimeout = null;
			_loading = false;
			onTimeoutCallback.SafeInvoke();
		}

		void IMatchRewardsService.LoadRewards(string gameId, Action<List<RewardModel>> onSuccess, Action onTimeout)
		{
			LoadRewards(gameId, onSuccess, onTimeout);
		}
	}
}
