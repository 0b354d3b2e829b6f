using Aftermath.Client.Services.Network;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.MetaNetwork
{
    /// <summary>
    /// Dispatches OnMetaFunnelSelectedSignal.
    /// </summary>
    public interface IOnMetaFunnelSelectedAction : IAction<IMetaConnection>
    {
    }
}
