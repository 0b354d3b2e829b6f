/*
 * A character, its equippable items, and the StatsTables keyed by item id that UpdateStats fills.
 */
using System.Collections.Generic;

namespace Aftermath.Client.Models
{
    public sealed class InventoryModel
    {
        public Character Character;
        public EquippableItems Inventory;
        public Dictionary<string, StatsTable> Stats;
    }
}
