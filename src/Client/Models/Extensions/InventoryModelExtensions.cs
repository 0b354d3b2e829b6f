/*
 * Rebuilds InventoryModel.Stats as a new dictionary holding one StatsTable per item id.
 */
using System.Collections.Generic;
using ModestTree;

namespace Aftermath.Client.Models.Extensions
{
    public static class InventoryModelExtensions
    {
		public static void UpdateStats(this InventoryModel model)
		{
			var stats = new Dictionary<string, StatsTable>();

			model.Character.Equipment.Slots.ForEach((s) =>
				{
					var item = s.Equipped;
					if (item != null)
						stats[item.Id.Value] = StatsTable.GetStats(item);
				});

			// Inventory items are added after equipped ones, so an id present in both keeps the
			// inventory entry; empty slots add nothing.
			model.Inventory.Items.ForEach((i) => 
				{
					stats[i.Id.Value] = StatsTable.GetStats(i);
				});

			model.Stats = stats;
    	}
    }
}
