/*
 * Payload-free signal for the open-league-list-window action and event interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
	public class OpenLeagueListWindowSignal : Signal, IOpenLeagueListWindowAction , IOpenLeagueListWindowEvent
	{
	}
}
