/*
 * Signal carrying a ValueReferenceParam<bool> through the change-showing-hints event and action
 * interfaces.
 */
using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    public class ChangeShowingHintsSignal : Signal<ValueReferenceParam<bool>>, IChangeShowingHintsEvent,
        IChangeShowingHintsAction
    {

    }
}
