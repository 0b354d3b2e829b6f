/*
 * Two items, presented and reference, each with its own StatsTable.
 */
namespace Aftermath.Client.Models
{
    public sealed class InventoryItemStatsModel
    {
        public Item PresentedItem, ReferenceItem;

        public StatsTable PresentedItemStats, ReferenceItemStats;
    }
}
