/*
 * Payload-free, non-sealed signal for the native social network sign-in action and event.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
	public class SignInNativeSocialNetworkSignal : Signal, ISignInNativeSocialNetworkAction,
		ISignInNativeSocialNetworkEvent
	{

	}
}
