/*
 * Payload-free signal for the leave-matchmaking action and event interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class LeaveMatchMakingSignal : Signal, ILeaveMatchMakingAction, ILeaveMatchMakingEvent
	{
	}
}
