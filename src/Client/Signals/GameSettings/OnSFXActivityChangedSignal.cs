/*
 * Signal carrying a ValueReferenceParam<bool> for the SFX-activity-changed event and action.
 */
using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
	public class OnSFXActivityChangedSignal : Signal<ValueReferenceParam<bool>>, IOnSFXActivityChangedEvent,
		IOnSFXActivityChangedAction
	{
	}
}
