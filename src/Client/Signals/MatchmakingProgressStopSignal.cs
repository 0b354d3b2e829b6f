/*
 * Payload-free signal for the matchmaking-progress-stop event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class MatchmakingProgressStopSignal : Signal, IMatchmakingProgressStopEvent, IMatchmakingProgressStopAction
	{
	}
}
