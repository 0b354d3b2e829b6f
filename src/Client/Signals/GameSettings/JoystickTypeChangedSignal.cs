/*
 * Declares JoystickTypeChangedParameters, which holds one JoystickType, and the signal that
 * carries it as the joystick-type-changed action and event.
 */
using Aftermath.Client.GamePlay.Services;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.GameSettings
{
	public sealed class JoystickTypeChangedParameters
	{
		public JoystickType JoystickType;
	}

	public sealed class JoystickTypeChangedSignal : Signal<JoystickTypeChangedParameters>,
		IJoystickTypeChangedAction, IJoystickTypeChangedEvent
	{
	}
}
