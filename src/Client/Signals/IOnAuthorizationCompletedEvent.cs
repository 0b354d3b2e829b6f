using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to OnAuthorizationCompletedSignal.
    /// </summary>
    public interface IOnAuthorizationCompletedEvent : IEvent
    {
    }
}
