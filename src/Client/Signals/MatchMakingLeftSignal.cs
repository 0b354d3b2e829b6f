/*
 * Payload-free signal for the matchmaking-left action and event interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class MatchMakingLeftSignal : Signal, IMatchMakingLeftAction, IMatchMakingLeftEvent
	{
	}
}
