/*
 * Payload-free signal implementing the league-viewed event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
	public sealed class LeagueViewedSignal : Signal, ILeagueViewedEvent, ILeagueViewedAction
	{
	}
}
