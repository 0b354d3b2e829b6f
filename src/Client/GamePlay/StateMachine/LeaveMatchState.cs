using Aftermath.Client.GamePlay.Signals;
using Aftermath.Common.Utils.StateMachine;

namespace Aftermath.Client.GamePlay.StateMachine
{
	/// <summary>
	/// Dispatches the leave-gameplay action on entry. MatchResultsState enters it after its delay.
	/// </summary>
	public sealed class LeaveMatchState : State
	{
		private readonly ILeaveGameplayAction _leaveGame;

		public LeaveMatchState(ILeaveGameplayAction leaveGame)
		{
			_leaveGame = leaveGame;
		}

		public override void OnEnter(IFiniteStateMachine finiteStateMachine)
		{
			base.OnEnter(finiteStateMachine);

			_leaveGame.Dispatch();
		}
	}
}
