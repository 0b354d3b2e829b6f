/*
 * Declares a signal carrying a ValueReferenceParam<bool>, exposed through its event and action
 * interfaces.
 */
using Aftermath.Client.Di;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ServerConfigs
{
    public class ServerConfigModelUpdatedSignal : Signal<ValueReferenceParam<bool>>, IServerConfigModelUpdatedEvent,
        IServerConfigModelUpdatedAction
    {
    }
}
