/*
 * Signal carrying an AuthAccountResponse, typed by its ambiguous-authentification action and event
 * interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
	public sealed class OnAmbiguosAuthentificationSignal : Signal<AuthAccountResponse>, IOnAmbigiuousAuthentificationAction, IOnAmbiguosAuthentificationEvent
    {
	}
}
