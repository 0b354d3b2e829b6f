/*
 * Payload-free signal typed by the unsupported-client-version action and event interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
	public sealed class UnsupportedClientVersionSignal : Signal, IUnsupportedClientVersionAction,
		IUnsupportedClientVersionEvent
	{
	}
}
