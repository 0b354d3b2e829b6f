/*
 * Payload-free signal for the open-my-league-window event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
	public sealed class OpenMyLeagueWindowSignal : Signal, IOpenMyLeagueWindowEvent, IOpenMyLeagueWindowAction
	{
	}
}
