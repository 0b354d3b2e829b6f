using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
    /// <summary>
    /// Listens to UnsupportedClientVersionSignal.
    /// </summary>
    public interface IUnsupportedClientVersionEvent : IEvent
    {
    }
}
