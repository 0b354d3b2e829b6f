/*
 * A parameterless signal that serves as both the show-window event and the show-window action.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Debug
{
	public sealed class ShowGameplayDebugWindowSignal : Signal, IShowGameplayDebugWindowEvent,
		IShowGameplayDebugWindowAction
	{
	}
}
