/*
 * Payload-free signal implementing the auth-profile-selected event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
	public sealed class OnAuthProfileSelectedSignal : Signal, IAuthProfileSelectedEvent,
		IAuthProfileSelectedAction
	{
	}
}
