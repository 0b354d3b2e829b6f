/*
 * Declares a signal carrying a ValueReferenceParam<int>, exposed through its event and action
 * interfaces.
 */
using Aftermath.Client.Di;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    public sealed class TutorialSlideChangedSignal : Signal<ValueReferenceParam<int>>, ITutorialSlideChangedEvent,
        ITutorialSlideChangedAction
    {
    }
}
