using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.MetaNetwork
{
    /// <summary>
    /// Listens to OnMetaConnectionDownSignal.
    /// </summary>
    public interface IOnMetaConnectionDownEvent : IEvent
    {
    }
}
