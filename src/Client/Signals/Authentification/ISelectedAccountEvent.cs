using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Listens to OnSelectedAccountSignal.
    /// </summary>
    public interface ISelectedAccountEvent : IEvent<AmbiguosResolvingState>
    {
    }
}
