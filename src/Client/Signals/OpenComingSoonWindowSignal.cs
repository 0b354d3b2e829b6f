/*
 * Payload-free signal for the open-coming-soon-window event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class OpenComingSoonWindowSignal : Signal, IOpenComingSoonWindowEvent, IOpenComingSoonWindowAction
	{
	}
}
