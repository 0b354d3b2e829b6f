using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Listens to ChangeShowingHintsSignal.
    /// </summary>
    public interface IChangeShowingHintsEvent : IEvent<ValueReferenceParam<bool>>
    {
    }
}
