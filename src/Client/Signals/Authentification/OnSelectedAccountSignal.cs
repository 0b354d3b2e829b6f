/*
 * Declares a signal carrying an AmbiguosResolvingState, a plain holder of an AccoundId string and
 * a WasAccounts string array.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
	public sealed class OnSelectedAccountSignal : Signal<AmbiguosResolvingState>, ISelectedAccountEvent, ISelectedAccountAction
	{
	
	}

	public sealed class AmbiguosResolvingState
	{
		public string AccoundId;
		public string[] WasAccounts;
	}
}
