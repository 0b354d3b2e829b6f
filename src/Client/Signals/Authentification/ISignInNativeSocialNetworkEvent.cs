using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Listens to SignInNativeSocialNetworkSignal.
    /// </summary>
    public interface ISignInNativeSocialNetworkEvent : IEvent
    {
    }
}
