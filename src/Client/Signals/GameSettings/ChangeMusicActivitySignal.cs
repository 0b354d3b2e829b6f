/*
 * Signal carrying a ValueReferenceParam<bool> for the change-music-activity action and event.
 */
using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
	public class ChangeMusicActivitySignal : Signal<ValueReferenceParam<bool>>, IChangeMusicActivityAction,
		IChangeMusicActivityEvent
	{
	}
}
