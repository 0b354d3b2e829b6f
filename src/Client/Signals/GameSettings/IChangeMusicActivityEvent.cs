using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Listens to ChangeMusicActivitySignal.
    /// </summary>
    public interface IChangeMusicActivityEvent : IEvent<ValueReferenceParam<bool>>
    {
    }
}
