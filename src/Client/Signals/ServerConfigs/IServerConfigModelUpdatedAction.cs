using Aftermath.Client.Di;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ServerConfigs
{
    /// <summary>
    /// Dispatches ServerConfigModelUpdatedSignal.
    /// </summary>
    public interface IServerConfigModelUpdatedAction : IAction<ValueReferenceParam<bool>>
    {
    }
}
