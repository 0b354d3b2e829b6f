/*
 * Payload-free signal typed by the OpenTop100LeagueWindow action and event interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
	public class OpenGlobalLeagueWindowSignal : Signal, IOpenTop100LeagueWindowAction, IOpenTop100LeagueWindowEvent
    {
	}
}
