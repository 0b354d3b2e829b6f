/*
 * Payload-free signal implementing the inventory-item-scrapped event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class InventoryItemScrappedSignal : Signal, IInventoryItemScrappedEvent, IInventoryItemScrappedAction
	{
	}
}
