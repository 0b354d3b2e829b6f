/*
 * Declares a payload-free meta-connection-lost signal bound to its action and event interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
	public sealed class MetaConnectionLostSignal : Signal, IMetaConnectionLostAction, IMetaConnectionLostEvent
	{
	}
}
