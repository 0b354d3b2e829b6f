using Aftermath.Client.Di;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Dispatches OnAuthorizationInNativeSocialNetworkCompleteSignal.
    /// </summary>
    public interface IOnAuthorizationInNativeSocialNetworkCompleteAction : IAction<ValueReferenceParam<bool>>
    {
    }
}
