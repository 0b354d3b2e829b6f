using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Listens to OnSFXActivityChangedSignal.
    /// </summary>
    public interface IOnSFXActivityChangedEvent : IEvent<ValueReferenceParam<bool>>
    {
    }
}
