using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Listens to OnAmbiguosAuthentificationSignal.
    /// </summary>
    public interface IOnAmbiguosAuthentificationEvent : IEvent<AuthAccountResponse>
    {
    }
}
