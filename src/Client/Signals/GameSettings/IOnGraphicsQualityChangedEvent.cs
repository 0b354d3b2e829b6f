using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Listens to OnGraphicsQualityChangedSignal.
    /// </summary>
    public interface IOnGraphicsQualityChangedEvent : IEvent<ValueReferenceParam<int>>
    {
    }
}
