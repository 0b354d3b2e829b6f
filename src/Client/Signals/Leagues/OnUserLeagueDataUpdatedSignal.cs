/*
 * Signal carrying an IView, exposed through the user-league-data-updated action and event
 * interfaces.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    public sealed class OnUserLeagueDataUpdatedSignal : Signal<IView>, IOnUserLeagueDataUpdatedAction , IOnUserLeagueDataUpdatedEvent
    {
    }
}
