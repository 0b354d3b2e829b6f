using com.solvovel.aftermath.gameconfig.model.client.transport;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ServerConfigs
{
    /// <summary>
    /// Listens to ServerConfigLoadedSignal.
    /// </summary>
    public interface IServerConfigLoadedEvent : IEvent<ClientMetaConfig>
    {
    }
}
