/*
 * Signal carrying a ValueReferenceParam<bool> for the change-SFX-activity action and event.
 */
using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
	public class ChangeSFXActivitySignal : Signal<ValueReferenceParam<bool>>, IChangeSFXActivityAction,
		IChangeSFXActivityEvent
	{
	}
}
