using com.solvovel.aftermath.gameconfig.model.client.transport;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ServerConfigs
{
    /// <summary>
    /// Dispatches ServerConfigLoadedSignal.
    /// </summary>
    public interface IServerConfigLoadedAction : IAction<ClientMetaConfig>
    {
    }
}
