/*
 * Builds the item list for the selected equipment slot. The list holds the slot's equipped item
 * plus the inventory items listed as equippable in the matching inventory slot.
 * InventoryItemViewModels are kept in step with _items by index and reused in place unless the
 * item count changes. Each rebuild marks the equipped item, resets the selection to it and moves
 * the highlight. Index helpers let callers step through the sorted list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Models;
using Aftermath.ClientConfigs;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels
{
   [Binding]
   public sealed class InventoryViewModel : ViewModel<InventoryModel>
   {
      private readonly RaritySettingsConfig _raritySettingsConfig;
      private readonly CharacterEquipmentSlotsInfoConfig _characterEquipmentSlotsInfoConfig;
      private readonly IFactory<InventoryItemViewModel> _inventoryItemViewModelFactory;
      private Vector2 _scrollPosition;
      /// <summary>
      /// Paired index-for-index with _items; cell i always shows item i.
      /// </summary>
      private readonly List<InventoryItemViewModel> _inventoryItemViewModels = new List<InventoryItemViewModel>();
      private readonly List<Item> _items = new List<Item>();

      [Binding]
      public ICollection<InventoryItemViewModel> InventoryItemViewModels
      {
         // Returns a copy, so the view cannot change the internal list.
         get { return new List<InventoryItemViewModel>(_inventoryItemViewModels); }
      }

      [Binding]
      public string Caption { get; private set; }

      [Binding]
      public bool EmptyInventory { get; private set; }

      [Binding]
      public Vector2 ScrollPosition
      {
         get { return _scrollPosition; }
         set
         {
            if (_scrollPosition != value)
            {
               _scrollPosition = value;

               OnPropertyChanged(nameof(ScrollPosition));
            }
         }
      }

      public string SelectedSlotId { get; private set; }
      public string SelectedItemId { get; private set; }

      public InventoryViewModel(RaritySettingsConfig raritySettingsConfig,
          CharacterEquipmentSlotsInfoConfig characterEquipmentSlotsInfoConfig,
          InventoryItemViewModel.Factory inventoryItemViewModelFactory)
      {
         _raritySettingsConfig = raritySettingsConfig;
         _characterEquipmentSlotsInfoConfig = characterEquipmentSlotsInfoConfig;
         _inventoryItemViewModelFactory = inventoryItemViewModelFactory;
         // Starts true so an empty panel is shown before the first rebuild.
         EmptyInventory = true;
      }

      public override void UpdateModel(InventoryModel model)
      {
         base.UpdateModel(model);

         UpdateInventoryItemViewModels();
      }

      /// <summary>
      /// The caption is only refreshed on slot changes, not on UpdateModel.
      /// </summary>
      public void SetSelectedSlot(string slotId)
      {
         if (SelectedSlotId != slotId)
         {
            SelectedSlotId = slotId;

            UpdateInventoryItemViewModels();
            UpdateCaption();
         }
      }

      /// <summary>
      /// Moves the highlight. An id with no matching cell just leaves nothing highlighted.
      /// </summary>
      public void SetSelectedItem(string itemId)
      {
         if (SelectedItemId != itemId)
         {
            HideItemSelection(SelectedItemId);
            SelectedItemId = itemId;
            ShowItemSelection(SelectedItemId);
         }
      }

      /// <summary>
      /// Returns -1 when the selection is null or not in the list.
      /// </summary>
      public int GetSelectedItemIndex()
      {
         return _items.FindIndex(i => i.Id.Value == SelectedItemId);
      }

      /// <summary>
      /// Clamps only from above. With 3 items, index 7 gives item 2; an empty list gives -1 and so
      /// null; a negative index also gives null.
      /// </summary>
      public string GetItemIdForIndex(int index)
      {
         if (index > _items.Count - 1)
         {
            index = _items.Count - 1;
         }

         return index >= 0 ? _items[index].Id.Value : null;
      }

      private void UpdateInventoryItemViewModels()
      {
         // The old cell's highlight is cleared before SelectedItemId is replaced, so the old id
         // can still find that cell.
         HideItemSelection(SelectedItemId);

         // Every rebuild resets the selection to the slot's equipped item, which is null when the
         // slot is empty.
         SelectedItemId = GetItemsForSlot(SelectedSlotId, _items);

         // Cells are recreated only when the count differs, and only then is the collection change
         // announced. For example, going from 5 items to 5 different items reuses the existing
         // cells with the new models.
         var itemsCountChanged = _items.Count != _inventoryItemViewModels.Count;
         if (itemsCountChanged)
         {
            _inventoryItemViewModels.Clear();
            _items.ForEach(i => { _inventoryItemViewModels.Add(_inventoryItemViewModelFactory.Create()); });
            EmptyInventory = _items.Count == 0;
         }

         var equippedItemId = SelectedSlotId != null
             ? Model.Character.Equipment.Slots.First(s => s.Id.Value == SelectedSlotId).Equipped?.Id.Value
             : null;

         for (var i = 0; i < _items.Count; ++i)
         {
            _inventoryItemViewModels[i].UpdateModel(_items[i]);
            _inventoryItemViewModels[i].SetEquipped(_items[i].Id.Value == equippedItemId);
         }

         ShowItemSelection(SelectedItemId);

         if (itemsCountChanged)
         {
            OnPropertiesChanged(nameof(InventoryItemViewModels), nameof(EmptyInventory));
         }
      }

      /// <summary>
      /// Clears and refills the passed list and returns the equipped item id. First throws if
      /// either slot list lacks the id.
      /// </summary>
      private string GetItemsForSlot(string selectedSlotId, List<Item> items)
      {
         items.Clear();

         if (selectedSlotId != null)
         {
            var inventory = Model.Inventory;
            var equipment = Model.Character.Equipment;

            var inventorySlot =
                inventory.Slots.First(s => s.Id.Value == selectedSlotId);

            var equipmentSlot =
                equipment.Slots.First(s => s.Id.Value == selectedSlotId);

            // An equipped item is added even though it is not in the inventory's equippable list,
            // so it is always part of the list.
            if (equipmentSlot.Equipped != null)
            {
               items.Add(equipmentSlot.Equipped);
            }
            // Keeps the inventory items whose id appears in the inventory slot's Equippable list.
            items.AddRange(inventory.Items.Where(i =>
            {
               var equippableId =
                   inventorySlot.Equippable.FirstOrDefault(id => id.Value == i.Id.Value);

               return equippableId != null;
            }));

            // Orders items by descending power, then rarity level, then item level, then ascending
            // type ignoring case, then descending damage per second, then ascending ordinal id.
            // For example, power 50 sorts before 40 whatever the rarity.
            items.Sort((lp, rp) =>
            {
               var compare = rp.Power.Value.CompareTo(lp.Power.Value);
               if (compare != 0)
               {
                  return compare;
               }

               var lpRarityLevel = _raritySettingsConfig.GetRarityLevel(lp.Rarity.Value);
               compare = _raritySettingsConfig.GetRarityLevel(rp.Rarity.Value).CompareTo(lpRarityLevel);
               if (compare != 0)
               {
                  return compare;
               }

               compare = rp.Level.Value.CompareTo(lp.Level.Value);
               if (compare != 0)
               {
                  return compare;
               }

               compare = string.Compare(lp.Type.Value,
                                        rp.Type.Value,
                                        StringComparison.OrdinalIgnoreCase);
               if (compare != 0)
               {
                  return compare;
               }

               // Every item that reaches this tie-break needs a "DamagePerSecond" entry in
               // Model.Stats; the indexers throw otherwise.
               var lpDPS = Model.Stats[lp.Id.Value].Stats["DamagePerSecond"];
               compare = Model.Stats[rp.Id.Value].Stats["DamagePerSecond"].CompareTo(lpDPS);
               if (compare != 0)
               {
                  return compare;
               }

               // The ordinal id comparison gives a fixed order for items that tie on every earlier
               // key.
               return string.Compare(lp.Id.Value,
                                     rp.Id.Value,
                                     StringComparison.Ordinal);
            });

            return equipmentSlot.Equipped?.Id.Value;
         }

         return null;
      }

      private void ShowItemSelection(string itemId)
      {
         SetItemSelectionVisibility(itemId, true);
      }

      private void HideItemSelection(string itemId)
      {
         SetItemSelectionVisibility(itemId, false);
      }

      private void SetItemSelectionVisibility(string itemId, bool value)
      {
         // A null id, or an id with no matching cell, changes nothing.
         if (itemId == null)
         {
            return;
         }

         var viewModel = _inventoryItemViewModels.Find(i => i.InventoryItemId == itemId);
         if (viewModel != null)
         {
            viewModel.Selected = value;
         }
      }

      private void UpdateCaption()
      {
         Caption = _characterEquipmentSlotsInfoConfig.GetEquippableItemsCategory(SelectedSlotId);
         OnPropertyChanged(nameof(Caption));
      }

      public sealed class Factory : Factory<InventoryViewModel>
      {
      }
   }
}
