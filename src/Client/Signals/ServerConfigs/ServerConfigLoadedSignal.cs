/*
 * Declares a signal carrying a ClientMetaConfig, exposed through its action and event interfaces.
 */
using com.solvovel.aftermath.gameconfig.model.client.transport;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ServerConfigs
{
    public class ServerConfigLoadedSignal : Signal<ClientMetaConfig>, IServerConfigLoadedAction, IServerConfigLoadedEvent
    {
    }
}
