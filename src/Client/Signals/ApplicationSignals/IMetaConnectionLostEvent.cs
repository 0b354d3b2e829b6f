using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
    /// <summary>
    /// Listens to MetaConnectionLostSignal.
    /// </summary>
    public interface IMetaConnectionLostEvent : IEvent
    {
    }
}
