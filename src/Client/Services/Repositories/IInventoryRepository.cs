/*
 * Per-character inventory calls: fetch equippable items, equip an item into a slot, scrap an item,
 * or mark items as not new. Each call yields a typed response or a bare failure callback.
 */
using System;
using System.Collections.Generic;

namespace Aftermath.Client.Services.Repositories {
    public interface IInventoryRepository {
        void GetInventory(int characterId, Action<GetEquippableItemsResponse> onSuccess, Action onFailure);
        void EquipInventoryItem(int characterId, string slotId, string itemId, Action<EquipItemResponse> onSuccess, Action onFailure);
        void ScrapInventoryItem(int characterId, string itemId, Action<ScrapItemResponse> onSuccess, Action onFailure);
        void SetItemsNotNew(int characterId, IEnumerable<string> items, Action<SetItemsNotNewResponse> onSuccess, Action onFailure);
    }
}
