/*
 * Signal carrying a ValueReferenceParam<bool> for the music-activity-changed event and action
 * interfaces.
 */
using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
	public class OnMusicActivityChangedSignal : Signal<ValueReferenceParam<bool>>, IOnMusicActivityChangedEvent,
		IOnMusicActivityChangedAction
	{
	}
}
