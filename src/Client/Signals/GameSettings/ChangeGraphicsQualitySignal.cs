/*
 * Signal carrying a ValueReferenceParam<int> through the change-graphics-quality event and action
 * interfaces.
 */
using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    public class ChangeGraphicsQualitySignal : Signal<ValueReferenceParam<int>>, IChangeGraphicsQualityEvent,
        IChangeGraphicsQualityAction
    {

    }
}
