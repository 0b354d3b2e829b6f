using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.MetaNetwork
{
    /// <summary>
    /// Listens to OnMetaConnectionUpSignal.
    /// </summary>
    public interface IOnMetaConnectionUpEvent : IEvent
    {
    }
}
