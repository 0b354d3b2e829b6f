/*
 * Declares a signal carrying a MatchResultsModel, exposed through its event and action interfaces
 * for subscribers.
 */
using Aftermath.Client.Models.PostCombat;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    public sealed class MatchResultsModelUpdatedSignal : Signal<MatchResultsModel>, IMatchResultsModelUpdatedEvent,
        IMatchResultsModelUpdatedAction
    {
    }
}
