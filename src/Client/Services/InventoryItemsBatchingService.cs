/*
 * Collects items in a set, so an item added twice is kept once. Flush copies the set into a list,
 * clears the set, and then hands the list to the callback, so items the callback adds start the
 * next batch.
 */
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;

namespace Aftermath.Client.Services
{
    public sealed class InventoryItemsBatchingService
    {
        private readonly HashSet<Item> _collection = new HashSet<Item>();

        public InventoryItemsBatchingService()
        {
        }

        public void Add(Item item)
        {
            _collection.Add(item);
        }

        public void Flush(System.Action<List<Item>> action)
        {
            var resultList = new List<Item>(_collection);
            _collection.Clear();

            action.SafeInvoke(resultList);
        }
    }
}
