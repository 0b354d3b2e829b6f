using System.Collections;
using Aftermath.Client.Analytics;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.Models;
using Aftermath.Client.Models.PostCombat;
using Aftermath.Client.Services;
using Aftermath.Common.Utils.StateMachine;
using UnityEngine;

namespace Aftermath.Client.GamePlay.StateMachine
{
	/// <summary>
	/// Handles the end of a match. On entry it records a normal end, disconnects from the game
	/// server and mutes gameplay sound effects. It then stores the game id, a copy of the scores
	/// and the session's character in MatchResultsModel, and flags the session as waiting for
	/// results. A coroutine switches to LeaveMatchState after the configured number of seconds.
	/// </summary>
	public sealed class MatchResultsState : State
	{
		private readonly float _secondsToLeave;
		private readonly IGameplayConnectService _gameplayConnectService;
		private readonly MatchResultsModel _matchResultsModel;
		private readonly ScoreModel _scoreModel;
		private readonly SessionModel _sessionModel;
		private readonly ISoundManager _soundManager;
		private readonly IGameplayTechnicalStatisticsCollector _technicalStatisticsCollector;
		private readonly IRuleBookService _ruleBookService;
		private readonly IAsyncProcessor _asyncProcessor;

		public MatchResultsState(float secondsToLeave, IGameplayConnectService gameplayConnectService,
			MatchResultsModel matchResultsModel, ScoreModel scoreModel, SessionModel sessionModel,
			ISoundManager soundManager, IGameplayTechnicalStatisticsCollector technicalStatisticsCollector,
			IRuleBookService ruleBookService, IAsyncProcessor asyncProcessor)
		{
			_secondsToLeave = secondsToLeave;
			_gameplayConnectService = gameplayConnectService;
			_matchResultsModel = matchResultsModel;
			_scoreModel = scoreModel;
			_sessionModel = sessionModel;
			_soundManager = soundManager;
			_technicalStatisticsCollector = technicalStatisticsCollector;
			_ruleBookService = ruleBookService;
			_asyncProcessor = asyncProcessor;
		}

		public override void OnEnter(IFiniteStateMachine finiteStateMachine)
		{
			base.OnEnter(finiteStateMachine);

			_technicalStatisticsCollector.TrackMatchEndType(GameplayTechnicalStatistics.EndType.Normal);
			_gameplayConnectService.Disconnect();
			_soundManager.GameplaySfxVolume = 0;

			// Reads the game id from the match config of rule book entity 1, where the rule settings
			// converter puts it.
			_matchResultsModel.GameId = _ruleBookService.Get().MatchConfig[1].GameId;
			// Each dictionary is copied into a new one, so entries later added to or removed from
			// ScoreModel leave the snapshot's keys unchanged.
			_matchResultsModel.Score = new MatchScore
			{
				LocalPlayerId = _scoreModel.LocalPlayerId,
				Teammates = new System.Collections.Generic.Dictionary<uint, PlayerScore>(_scoreModel.Teammates),
				Opponents = new System.Collections.Generic.Dictionary<uint, PlayerScore>(_scoreModel.Opponents),
				Players = new System.Collections.Generic.Dictionary<uint, PlayerInfo>(_scoreModel.Players)
			};
			// MatchRewardsService later reads this character's level progress to build the XP
			// reward.
			_matchResultsModel.Character = _sessionModel.Character;
			_sessionModel.MatchResultsWaiting = true;

			// With secondsToLeave = 5, the state machine moves to LeaveMatchState about five
			// seconds after entry.
			_asyncProcessor.StartCoroutine(LeaveMatchStateAfterSeconds(_secondsToLeave));
		}

		private IEnumerator LeaveMatchStateAfterSeconds(float seconds)
		{
			yield return new WaitForSeconds(seconds);
			CurrentFiniteStateMachine.SetState<LeaveMatchState>();
		}
	}
}
