/*
 * A signal that carries a debug page selection request and serves as both its event and its
 * action.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Debug
{
	public sealed class TrySelectDebugPageSignal : Signal<TrySelectDebugPageParameters>, ITrySelectDebugPageEvent,
		ITrySelectDebugPageAction
	{
	}
	
	public sealed class TrySelectDebugPageParameters
	{
		/// <summary>
		/// Always a concrete page, since this field is not nullable.
		/// </summary>
		public DebugPageId DebugPageId;
	}
}
