/*
 * Payload-free signal for the authorization-completed event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals {
	public class OnAuthorizationCompletedSignal : Signal, IOnAuthorizationCompletedEvent, IOnAuthorizationCompletedAction
	{
	}
}
