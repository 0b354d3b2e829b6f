using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
/// <summary>
/// Signal for leaving match
/// </summary>
	public sealed class LeaveMatchSignal : Signal, ILeaveMatchEvent, ILeaveMatchAction
	{
	}
}
