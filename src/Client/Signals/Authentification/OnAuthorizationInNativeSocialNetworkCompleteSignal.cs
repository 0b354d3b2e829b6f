/*
 * Signal carrying a ValueReferenceParam<bool> for native social network authorization completion,
 * usable through both its action and event interfaces.
 */
using Aftermath.Client.Di;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
	public sealed class OnAuthorizationInNativeSocialNetworkCompleteSignal : Signal<ValueReferenceParam<bool>>,
		IOnAuthorizationInNativeSocialNetworkCompleteAction, IOnAuthorizationInNativeSocialNetworkCompleteEvent
	{
	}
}
