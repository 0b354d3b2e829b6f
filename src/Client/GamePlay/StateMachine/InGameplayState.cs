using Aftermath.Client.Core.StateMachine;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.Common.Utils.StateMachine;

namespace Aftermath.Client.GamePlay.StateMachine
{
	/// <summary>
	/// Runs the match. Each update handles incoming traffic, ticks the game loop and then sends
	/// outgoing traffic. A match-finished event only raises a flag, and the next update switches to
	/// MatchResultsState after that frame's traffic is sent. The listener is attached on entry and
	/// removed on exit or disposal.
	/// </summary>
	public sealed class InGameplayState : ReconnectableState
	{
		private readonly GameLoop _gameLoop;
		private readonly IGameplayConnection _gameplayConnection;
		private readonly IMatchFinishedEvent _matchFinishedEvent;

		/// <summary>
		/// Non-null only while a listener is attached; UnsubscribeFromFinishEvent uses it to remove
		/// the listener at most once.
		/// </summary>
		private IMatchFinishedEvent _subscribeFinishedEvent;
		private bool _switchToMatchResults;

		public InGameplayState(GameLoop gameLoop, IGameplayConnection gameplayConnection,
			IMatchFinishedEvent matchFinishedEvent, IApplicationStatesProcessor applicationStatesProcessor)
			: base(gameplayConnection, applicationStatesProcessor)
		{
			_gameLoop = gameLoop;
			_gameplayConnection = gameplayConnection;
			_matchFinishedEvent = matchFinishedEvent;
		}

		public override void OnEnter(IFiniteStateMachine finiteStateMachine)
		{
			base.OnEnter(finiteStateMachine);

			_subscribeFinishedEvent = _matchFinishedEvent;
			_subscribeFinishedEvent.AddListener(OnMatchFinishedByLogic);

			// Cleared on each entry so that a finish seen during an earlier visit does not end the
			// new one at once.
			_switchToMatchResults = false;
			_gameLoop.ResetLoop();
		}

		public override void OnExit(IFiniteStateMachine finiteStateMachine)
		{
			UnsubscribeFromFinishEvent();
			
			base.OnExit(finiteStateMachine);
		}

		private void OnMatchFinishedByLogic()
		{
			_switchToMatchResults = true;
		}

		public override void OnUpdate(IFiniteStateMachine finiteStateMachine, float deltaTime)
		{
			_gameplayConnection.HandleIncomingTraffic();
			_gameLoop.Tick();
			_gameplayConnection.SendOutgoingTraffic();

			// Checked after SendOutgoingTraffic, so the frame's outgoing traffic still goes out
			// before the switch.
			if (_switchToMatchResults)
				CurrentFiniteStateMachine.SetState<MatchResultsState>();
		}

		public override void Dispose()
		{
			UnsubscribeFromFinishEvent();

			base.Dispose();
		}

		/// <summary>
		/// Clearing the field means the calls from both OnExit and Dispose remove the listener only
		/// once.
		/// </summary>
		private void UnsubscribeFromFinishEvent()
		{
			if (_subscribeFinishedEvent != null)
			{
				_subscribeFinishedEvent.RemoveListener(OnMatchFinishedByLogic);
				_subscribeFinishedEvent = null;
			}
		}
	}
}
