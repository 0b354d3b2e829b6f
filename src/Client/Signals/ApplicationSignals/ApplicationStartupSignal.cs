/*
 * Declares the payload-free application startup signal, exposed through its action and event
 * interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
	public sealed class ApplicationStartupSignal : Signal, IApplicationStartupAction, IApplicationStartupEvent
	{
	}
}
