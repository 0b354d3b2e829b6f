/*
 * Payload-free, non-sealed signal for the meta-connection-up action and event.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.MetaNetwork
{
	public class OnMetaConnectionUpSignal : Signal, IOnMetaConnectionUpAction, IOnMetaConnectionUpEvent
	{

	}
}
