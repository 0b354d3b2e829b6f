/*
 * Declares TryChangeJoystickTypeParameters, which holds one JoystickType, and the signal that
 * carries it as the try-change-joystick-type action and event.
 */
using Aftermath.Client.GamePlay.Services;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.GameSettings
{
	public sealed class TryChangeJoystickTypeParameters
	{
		public JoystickType JoystickType;
	}

	public sealed class TryChangeJoystickTypeSignal : Signal<TryChangeJoystickTypeParameters>,
		ITryChangeJoystickTypeAction, ITryChangeJoystickTypeEvent
	{
	}
}
