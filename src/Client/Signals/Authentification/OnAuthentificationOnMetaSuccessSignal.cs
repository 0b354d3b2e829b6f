/*
 * Payload-free signal implementing the meta authentification success event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
	public sealed class OnAuthentificationOnMetaSuccessSignal : Signal, IOnAuthentificationOnMetaSuccessEvent,
		IOnAuthentificationOnMetaSuccessAction
	{
	}
}
