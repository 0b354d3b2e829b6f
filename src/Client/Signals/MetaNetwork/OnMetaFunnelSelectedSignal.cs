/*
 * Signal carrying an IMetaConnection through the meta-funnel-selected action and event interfaces.
 */
using Aftermath.Client.Services.Network;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.MetaNetwork
{
	public sealed class OnMetaFunnelSelectedSignal : Signal<IMetaConnection>, IOnMetaFunnelSelectedAction, IOnMetaFunnelSelectedEvent
	{
		
	}
}
