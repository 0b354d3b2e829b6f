/*
 * Declares a signal carrying a MainWindowModel, exposed through its action and event interfaces
 * for subscribers.
 */
using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    public sealed class MainWindowModelUpdatedSignal : Signal<MainWindowModel>, IMainWindowModelUpdatedAction,
        IMainWindowModelUpdatedEvent
    {
    }
}
