/*
 * Declares a signal carrying an IView, exposed through its action and event interfaces.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.PostCombat
{
    public class MatchResultsWaitingSignal : Signal<IView>, IMatchResultsWaitingAction, IMatchResultsWaitingEvent
    {
    }
}
