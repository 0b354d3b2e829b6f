using Aftermath.IoC.Signals;

namespace Aftermath.Client.Debug
{
	/// <summary>
	/// A parameterless signal that serves as both the hide-window event and the hide-window action.
	/// </summary>
	public sealed class HideGameplayDebugWindowSignal : Signal, IHideGameplayDebugWindowEvent,
		IHideGameplayDebugWindowAction
	{
	}
}
