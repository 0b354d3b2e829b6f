/*
 * Payload-free signal for the update-user-league-data action and event interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    public class UpdateUserLeagueDataSignal : Signal, IUpdateUserLeagueDataAction , IUpdateUserLeagueDataEvent
    {
    }
}
