/*
 * Payload-free, non-sealed signal for the meta-connection-down action and event.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.MetaNetwork
{
	public class OnMetaConnectionDownSignal : Signal, IOnMetaConnectionDownAction, IOnMetaConnectionDownEvent
	{
		
	}
}
