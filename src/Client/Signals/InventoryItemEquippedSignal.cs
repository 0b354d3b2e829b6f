/*
 * Payload-free signal implementing the inventory-item-equipped event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class InventoryItemEquippedSignal : Signal, IInventoryItemEquippedEvent, IInventoryItemEquippedAction
	{
	}
}
