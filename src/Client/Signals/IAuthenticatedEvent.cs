using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to AuthenticatedSignal.
    /// </summary>
    public interface IAuthenticatedEvent : IEvent
    {
    }
}
