/*
 * Ends a failed connection: on entry it records a Disconnected end type in the technical
 * statistics and then dispatches the disconnected-from-game-server action.
 * BaseConnectingToServerState enters this state once its connect attempts are used up.
 */
using Aftermath.Client.Analytics;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Common.Utils.StateMachine;

namespace Aftermath.Client.GamePlay.StateMachine
{
	public sealed class DisconnectedState : State
	{
		private readonly IDisconnectedFromGameServerAction _disconnectedFromGameServerAction;
		private readonly IGameplayTechnicalStatisticsCollector _gameplayTechnicalStatisticsCollector;

		public DisconnectedState(IDisconnectedFromGameServerAction disconnectedFromGameServerAction,
			IGameplayTechnicalStatisticsCollector gameplayTechnicalStatisticsCollector)
		{
			_disconnectedFromGameServerAction = disconnectedFromGameServerAction;
			_gameplayTechnicalStatisticsCollector = gameplayTechnicalStatisticsCollector;
		}

		public override void OnEnter(IFiniteStateMachine finiteStateMachine)
		{
			base.OnEnter(finiteStateMachine);

			_gameplayTechnicalStatisticsCollector
				.TrackMatchEndType(GameplayTechnicalStatistics.EndType.Disconnected);
			_disconnectedFromGameServerAction.Dispatch();
		}
	}
}
