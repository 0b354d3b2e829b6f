/*
 * Declares a signal carrying a DailyMatchesWindowModel, exposed through its event and action
 * interfaces for subscribers.
 */
using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    public sealed class DailyMatchesWindowModelUpdatedSignal : Signal<DailyMatchesWindowModel>,
        IDailyMatchesWindowModelUpdatedEvent, IDailyMatchesWindowModelUpdatedAction
    {
    }
}
