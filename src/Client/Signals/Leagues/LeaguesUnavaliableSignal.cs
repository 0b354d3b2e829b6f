/*
 * Payload-free signal implementing the LeaguesUnavaliable event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
	public sealed class LeaguesUnavaliableSignal : Signal, ILeaguesUnavaliableSignalEvent,
		ILeaguesUnavaliableSignalAction
	{
	}
}
