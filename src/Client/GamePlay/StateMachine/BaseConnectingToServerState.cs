/*
 * Connects to the match server named in MatchInfo and pumps the connection's traffic on every
 * update while connecting. After a disconnect it retries once a one-second delay has built up,
 * until the attempt budget is used up, and then switches to DisconnectedState. A successful
 * connect resets the counter and switches to InitGameLoopState. Connect and disconnect handlers
 * are attached in OnEnter and removed in OnExit and Dispose.
 */
using System;
using Aftermath.Client.Core.StateMachine;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.Common.Utils.StateMachine;

namespace Aftermath.Client.GamePlay.StateMachine
{
	public class BaseConnectingToServerState : State, IDisposable
	{
		private const float ReconnectDelay = 1f;
		
		private readonly IGameplayConnection _gameplayConnection;
		private readonly IGameplayConnectService _gameplayConnectService;
		private readonly int _connectAttempts;
		private readonly MatchInfo _matchInfo;
		
		/// <summary>
		/// Counts Connect calls since the last successful connection, including the first one made
		/// in OnEnter.
		/// </summary>
		private int _currentConnectAttemp;
		private float _currentReconnectTime;
		private bool _tryReconnect;

		public BaseConnectingToServerState(IGameplayConnection gameplayConnection,
			IGameplayConnectService gameplayConnectService, int connectAttempts,
			MatchInfo matchInfo)
		{
			_gameplayConnection = gameplayConnection;
			_gameplayConnectService = gameplayConnectService;
			_connectAttempts = connectAttempts;
			_matchInfo = matchInfo;
		}

		public virtual void Dispose()
		{
			if (_gameplayConnectService != null)
			{
				_gameplayConnectService.OnConnect -= OnConnectedToServer;
				_gameplayConnectService.OnDisconnect -= OnDisconnect;
			}
		}

		public override void OnEnter(IFiniteStateMachine finiteStateMachine)
		{
			base.OnEnter(finiteStateMachine);

			_gameplayConnectService.OnConnect += OnConnectedToServer;
			_gameplayConnectService.OnDisconnect += OnDisconnect;
			TryConnect();
		}

		public override void OnUpdate(IFiniteStateMachine finiteStateMachine, float deltaTime)
		{
			_gameplayConnection.HandleIncomingTraffic();
			_gameplayConnection.SendOutgoingTraffic();
			if (_tryReconnect)
			{
				_currentReconnectTime += deltaTime;
				// The delay builds up from frame times: at 0.4 seconds per frame, the retry fires
				// on the third frame, at 1.2.
				if (_currentReconnectTime >= ReconnectDelay)
				{
					TryConnect();
				}
			}
		}

		public override void OnExit(IFiniteStateMachine finiteStateMachine)
		{
			base.OnExit(finiteStateMachine);

			_gameplayConnectService.OnConnect -= OnConnectedToServer;
			_gameplayConnectService.OnDisconnect -= OnDisconnect;
		}

		protected virtual void OnConnectedToServer()
		{
			// Resetting here gives a later entry into this state the full attempt budget again.
			_currentConnectAttemp = 0;
			CurrentFiniteStateMachine.SetState<InitGameLoopState>();
		}

		protected virtual void OnDisconnect()
		{
			// With connectAttempts = 3, the first three disconnects after the 1st, 2nd and... more
			// precisely: after the 1st and 2nd Connect the count is below 3 and a retry is
			// scheduled; after the 3rd Connect it equals 3, so the next disconnect leads to
			// DisconnectedState. With 0, OnEnter still connects once.
			if (_currentConnectAttemp < _connectAttempts)
			{
				_tryReconnect = true;
			}
			else
			{
				CurrentFiniteStateMachine.SetState<DisconnectedState>();
			}
		}

		protected virtual void TryConnect()
		{
			// Clearing the timer and flag means OnUpdate stops calling TryConnect until another
			// disconnect re-arms it.
			_currentReconnectTime = 0;
			_tryReconnect = false;
			_gameplayConnectService.Connect(_matchInfo.ServerAddress, _matchInfo.ApplicationName);
			_currentConnectAttemp++;
		}
	}
}
