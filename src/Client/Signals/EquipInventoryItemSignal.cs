/*
 * Signal carrying EquipInventoryItemParameters, made of a character id, a slot id and an item id,
 * exposed as the equip event and action.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public class EquipInventoryItemParameters
	{
		public int CharacterId;
		public string SlotId;
		public string ItemId;
	}

	public sealed class EquipInventoryItemSignal : Signal<EquipInventoryItemParameters>,
		IEquipInventoryItemEvent, IEquipInventoryItemAction
	{
	}
}
