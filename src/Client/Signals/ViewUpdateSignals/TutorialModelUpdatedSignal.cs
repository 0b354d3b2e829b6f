/*
 * Declares a signal carrying a TutorialModel, exposed through its event and action interfaces.
 */
using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    public sealed class TutorialModelUpdatedSignal : Signal<TutorialModel>, ITutorialModelUpdatedEvent,
        ITutorialModelUpdatedAction
    {
    }
}
