/*
 * Signal carrying a ResponseEnvelope error through its authentification-error event and action
 * interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
	public sealed class OnAuthentificationErrorSignal : Signal<ResponseEnvelope.Types.Error>, 
		IOnAuthentificationErrorEvent, IOnAuthentificationErrorAction
	{
	}
}
