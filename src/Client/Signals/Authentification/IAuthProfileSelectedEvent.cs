using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Listens to OnAuthProfileSelectedSignal.
    /// </summary>
    public interface IAuthProfileSelectedEvent : IEvent
    {
    }
}
