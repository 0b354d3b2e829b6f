/*
 * Parameterless signal that LeaveMatchState dispatches through its action interface.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
	public sealed class LeaveGameplaySignal : Signal, ILeaveGameplayAction, ILeaveGameplayEvent
	{
	}
}
