/*
 * Declares a signal with no payload, exposed through its action and event interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.PostCombat
{
    public class MatchResultsViewedSignal : Signal, IMatchResultsViewedAction, IMatchResultsViewedEvent
    {
    }
}
