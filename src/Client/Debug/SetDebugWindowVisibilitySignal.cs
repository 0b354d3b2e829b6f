/*
 * A signal that carries the requested debug window visibility and serves as both its event and its
 * action.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Debug
{
	public sealed class SetDebugWindowVisibilitySignal : Signal<SetDebugWindowVisibilityParameters>,
		ISetDebugWindowVisibilityEvent, ISetDebugWindowVisibilityAction
	{
	}
	
	public class SetDebugWindowVisibilityParameters
	{
		/// <summary>
		/// False is what DebugWindow.Close sends.
		/// </summary>
		public bool Visible;
	}
}
