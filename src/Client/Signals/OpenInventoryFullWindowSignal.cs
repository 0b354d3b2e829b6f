/*
 * Signal carrying an InventoryDescription for the open-inventory-full-window event and action.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class OpenInventoryFullWindowSignal : Signal<InventoryDescription>, IOpenInventoryFullWindowEvent, IOpenInventoryFullWindowAction
	{
	}
}
