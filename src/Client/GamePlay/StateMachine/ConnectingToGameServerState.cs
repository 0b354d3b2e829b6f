/*
 * Adds to the base connect-and-retry flow: on entry it sets gameplay sound effects to the
 * configured volume, and after a successful connect it dispatches the match-started action. This
 * restores the volume that MatchResultsState sets to zero.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.ClientConfigs;

namespace Aftermath.Client.GamePlay.StateMachine
{
	public sealed class ConnectingToGameServerState : BaseConnectingToServerState
	{
		private readonly IMatchStartedAction _matchStartedAction;
		private readonly ISoundManager _soundManager;
		private readonly SoundsConfig _soundsConfig;

		public ConnectingToGameServerState(IGameplayConnection gameplayConnection,
			IGameplayConnectService gameplayConnectService, int connectAttempts, MatchInfo matchInfo,
			IMatchStartedAction matchStartedAction, ISoundManager soundManager, SoundsConfig soundsConfig)
			: base(gameplayConnection, gameplayConnectService, connectAttempts, matchInfo)
		{
			_matchStartedAction = matchStartedAction;
			_soundManager = soundManager;
			_soundsConfig = soundsConfig;
		}

		protected override void OnConnectedToServer()
		{
			base.OnConnectedToServer();

			// Dispatches after the base has already asked the state machine to switch to
			// InitGameLoopState.
			_matchStartedAction.Dispatch();
		}

		public override void OnEnter(Common.Utils.StateMachine.IFiniteStateMachine finiteStateMachine)
		{
			base.OnEnter(finiteStateMachine);
			// Runs after the base OnEnter, so the first Connect call has already been made when
			// the volume changes.
			_soundManager.GameplaySfxVolume = _soundsConfig.SfxGameplayVolume;
		}
	}
}
