using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Listens to ChangeSFXActivitySignal.
    /// </summary>
    public interface IChangeSFXActivityEvent : IEvent<ValueReferenceParam<bool>>
    {
    }
}
