using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to OpenComingSoonWindowSignal.
    /// </summary>
    public interface IOpenComingSoonWindowEvent : IEvent
    {
    }
}
