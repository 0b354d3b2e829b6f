using Aftermath.Client.Di;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Listens to OnAuthorizationInNativeSocialNetworkCompleteSignal.
    /// </summary>
    public interface IOnAuthorizationInNativeSocialNetworkCompleteEvent : IEvent<ValueReferenceParam<bool>>
    {
    }
}
