using Aftermath.Client.Services.Network;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.MetaNetwork
{
    /// <summary>
    /// Listens to OnMetaFunnelSelectedSignal.
    /// </summary>
    public interface IOnMetaFunnelSelectedEvent : IEvent<IMetaConnection>
    {
    }
}
