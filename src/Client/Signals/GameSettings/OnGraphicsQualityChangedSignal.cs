/*
 * Signal carrying a ValueReferenceParam<int> through the graphics-quality-changed action and event
 * interfaces, separate from ChangeGraphicsQualitySignal.
 */
using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    public class OnGraphicsQualityChangedSignal : Signal<ValueReferenceParam<int>>, IOnGraphicsQualityChangedAction,
        IOnGraphicsQualityChangedEvent
    {

    }
}
