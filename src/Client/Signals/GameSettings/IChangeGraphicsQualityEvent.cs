using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Listens to ChangeGraphicsQualitySignal.
    /// </summary>
    public interface IChangeGraphicsQualityEvent : IEvent<ValueReferenceParam<int>>
    {
    }
}
