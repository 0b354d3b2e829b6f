using Aftermath.Client.Di;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ServerConfigs
{
    /// <summary>
    /// Listens to ServerConfigModelUpdatedSignal.
    /// </summary>
    public interface IServerConfigModelUpdatedEvent : IEvent<ValueReferenceParam<bool>>
    {
    }
}
