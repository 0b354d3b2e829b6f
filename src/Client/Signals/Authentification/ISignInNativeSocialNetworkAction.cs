using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Dispatches SignInNativeSocialNetworkSignal.
    /// </summary>
    public interface ISignInNativeSocialNetworkAction : IAction
    {
    }
}
