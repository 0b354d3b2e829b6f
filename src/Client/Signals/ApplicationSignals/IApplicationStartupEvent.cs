using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
    /// <summary>
    /// Listens to ApplicationStartupSignal.
    /// </summary>
    public interface IApplicationStartupEvent : IEvent
    {
    }
}
