/*
 * Drives the hint panel for one equipment slot. It shows the selected inventory item, or the item
 * equipped in that slot when nothing is selected, with its name, type, rarity, level and stats
 * compared against the equipped item. Callers pass the inventory through UpdateModel and the
 * current choice through SetSelectedSlot and SetSelectedItem. Each path recomputes EquippedItemId,
 * then item info, then button states, because the later steps read the ids set by the earlier
 * ones. The bound button handlers dispatch equip, scrap-confirmation, slot-selection and
 * coming-soon actions built from the current slot and item ids.
 */
using System;
using System.Linq;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Models;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals;
using Aftermath.ClientConfigs;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels
{
   [Binding]
   public sealed class InventoryItemHintViewModel : ViewModel<InventoryModel>
   {
      private readonly RaritySettingsConfig _raritySettingsConfig;
      private readonly InventoryItemNameBuilder _inventoryItemNameBuilder;
      private readonly InventoryItemTypesConfig _inventoryItemTypesConfig;
      private readonly IEquipInventoryItemAction _equipInventoryItemAction;
      private readonly IConfirmInventoryItemScrappingAction _confirmInventoryItemScrappingAction;
      private readonly ITrySelectEquipmentSlotAction _trySelectEquipmentSlotAction;
      private readonly CharacterEquipmentSlotsIds _characterEquipmentSlotsIds;
      /// <summary>
      /// The weapon and armor stats view-models are created once in the constructor and refreshed
      /// in place, so the view stays bound to the same instances.
      /// </summary>
      private readonly WeaponStatsViewModel _weaponStatsViewModel;
      private readonly ArmorStatsViewModel _armorStatsViewModel;
      private readonly IOpenComingSoonWindowAction _comingSoonWindowAction;
      private readonly ILocalizationService _localizationService;

      /// <summary>
      /// True when nothing is selected or the selected item is the one already equipped;
      /// EquipEnabled and ScrapEnabled are always its negation.
      /// </summary>
      [Binding]
      public bool Equipped { get; private set; }

      [Binding]
      public bool EquipEnabled { get; private set; }
      
      [Binding]
      public bool ScrapEnabled { get; private set; }
      
      [Binding]
      public string ItemName { get; private set; }

      [Binding]
      public string ItemType { get; private set; }
      
      [Binding]
      public Sprite TypeIcon { get; private set; }

      [Binding]
      public string ItemRarity { get; private set; }

      [Binding]
      public int ItemLevel { get; private set; }

      [Binding]
      public Color RarityColor { get; private set; }

      [Binding]
      public bool WeaponStatsVisible { get; private set; }

      [Binding]
      public bool ArmorStatsVisible { get; private set; }

      [Binding]
      public WeaponStatsViewModel WeaponStatsViewModel
      {
         get { return _weaponStatsViewModel; }
      }

      [Binding]
      public ArmorStatsViewModel ArmorStatsViewModel
      {
         get { return _armorStatsViewModel; }
      }

      /// <summary>
      /// Not bound to the view. SelectedSlotId and SelectedItemId change only through the setters
      /// below, or when VerifySelectedItemId clears a stale item. EquippedItemId is derived from
      /// the slot.
      /// </summary>
      public string SelectedSlotId { get; private set; }
      public string SelectedItemId { get; private set; }
      public string EquippedItemId { get; private set; }

      public InventoryItemHintViewModel(RaritySettingsConfig raritySettingsConfig,
          InventoryItemNameBuilder inventoryItemNameBuilder,
          InventoryItemTypesConfig inventoryItemTypesConfig,
          IEquipInventoryItemAction equipInventoryItemAction,
          IConfirmInventoryItemScrappingAction confirmInventoryItemScrappingAction,
          ITrySelectEquipmentSlotAction trySelectEquipmentSlotAction,
          CharacterEquipmentSlotsIds characterEquipmentSlotsIds,
          WeaponStatsViewModel.Factory weaponStatsViewModelFactory,
          ArmorStatsViewModel.Factory armorStatsViewModelFactory,
          IOpenComingSoonWindowAction comingSoonWindowAction,
          ILocalizationService localizationService)
      {
         _raritySettingsConfig = raritySettingsConfig;
         _inventoryItemNameBuilder = inventoryItemNameBuilder;
         _inventoryItemTypesConfig = inventoryItemTypesConfig;
         _equipInventoryItemAction = equipInventoryItemAction;
         _confirmInventoryItemScrappingAction = confirmInventoryItemScrappingAction;
         _trySelectEquipmentSlotAction = trySelectEquipmentSlotAction;
         _characterEquipmentSlotsIds = characterEquipmentSlotsIds;
         _comingSoonWindowAction = comingSoonWindowAction;
         _localizationService = localizationService;
         _weaponStatsViewModel = weaponStatsViewModelFactory.Create();
         _armorStatsViewModel = armorStatsViewModelFactory.Create();
      }

      /// <summary>
      /// The stale selection is dropped before UpdateItemInfo runs, because GetSelectedItem uses
      /// First and would throw for an id that is no longer in the inventory, for example after the
      /// item was scrapped.
      /// </summary>
      public override void UpdateModel(InventoryModel model)
      {
         base.UpdateModel(model);

         UpdateEquippedItemId();
         VerifySelectedItemId();

         UpdateItemInfo();
         UpdateButtonsInteractivity();
      }

      /// <summary>
      /// Passing the same slot id does nothing. A new slot clears the selected item, so the hint
      /// falls back to the item equipped in that slot.
      /// </summary>
      public void SetSelectedSlot(string slotId)
      {
         if (SelectedSlotId != slotId)
         {
            SelectedSlotId = slotId;
            SelectedItemId = null;

            UpdateEquippedItemId();
            UpdateItemInfo();
            UpdateButtonsInteractivity();
         }
      }

      /// <summary>
      /// Does not recompute EquippedItemId; it reuses the value from the last slot or model update.
      /// A null id makes the hint show the equipped item again.
      /// </summary>
      public void SetSelectedItem(string itemId)
      {
         if (SelectedItemId != itemId)
         {
            SelectedItemId = itemId;

            UpdateItemInfo();
            UpdateButtonsInteractivity();
         }
      }

      [Binding]
      public void ComingSoon()
      {
         _comingSoonWindowAction.Dispatch();
      }

      [Binding]
      public void EquipInventoryItem()
      {
         // Both a slot and an item are required; otherwise the click is ignored and no action is
         // dispatched.
         if (SelectedSlotId == null || SelectedItemId == null)
         {
            return;
         }

         _equipInventoryItemAction.Dispatch(new EquipInventoryItemParameters
         {
            CharacterId = Model.Character.Id.Value,
            SlotId = SelectedSlotId,
            ItemId = SelectedItemId
         });
      }

      [Binding]
      public void ScrapInventoryItem()
      {
         if (SelectedSlotId == null || SelectedItemId == null)
         {
            return;
         }

         // First throws if the selected id is missing from the inventory. UpdateModel clears such
         // ids through VerifySelectedItemId before this can run.
         _confirmInventoryItemScrappingAction.Dispatch(
             Model.Inventory.Items.First(i => i.Id.Value == SelectedItemId));
      }

      [Binding]
      public void Close()
      {
         // Dispatches the slot's currently equipped item id, which is null for an empty slot,
         // rather than the selected item id.
         var @params = new TrySelectEquipmentSlotParameters
                       {
                           SlotId = SelectedSlotId,
                           ItemId = Model.Character.GetSlotById(SelectedSlotId).Equipped?.Id.Value
                       };
         _trySelectEquipmentSlotAction.Dispatch(@params);
      }

      private void UpdateEquippedItemId()
      {
         // First throws if the inventory model has no equipment slot with this id; a null slot id
         // yields no equipped item.
         var equippedItem = SelectedSlotId != null
             ? Model.Character.Equipment.Slots.First(s => s.Id.Value == SelectedSlotId).Equipped
             : null;

         EquippedItemId = equippedItem != null
             ? equippedItem.Id.Value
             : null;
      }

      private void VerifySelectedItemId()
      {
         if (SelectedItemId != null && Model.Inventory.Items.FirstOrDefault(i => i.Id.Value == SelectedItemId) == null)
         {
            SelectedItemId = null;
         }
      }

      private void UpdateButtonsInteractivity()
      {
         // Example: with nothing selected, Equipped is true and both buttons are disabled. With
         // "a" selected and "b" equipped, Equipped is false and both buttons are enabled. With "b"
         // selected and "b" equipped, both buttons are disabled.
         Equipped = SelectedItemId == EquippedItemId || SelectedItemId == null;
         OnPropertyChanged(nameof(Equipped));

         EquipEnabled = !Equipped;
         OnPropertyChanged(nameof(EquipEnabled));

         ScrapEnabled = !Equipped;
         OnPropertyChanged(nameof(ScrapEnabled));
      }

      private void UpdateItemInfo()
      {
         var equippedItem = GetEquippedItem();
         var selectedItem = GetSelectedItem();

         // With item X selected and Y equipped, X is presented and compared against Y. With no
         // selection, Y is presented and nothing is compared, so its stats show no change.
         var presentedItem = selectedItem ?? equippedItem;
         var referenceItem = selectedItem != null ? equippedItem : null;

         if (presentedItem != null)
         {
            var typeInfo = _inventoryItemTypesConfig.GetType(presentedItem.Type.Value);

            ItemName = _inventoryItemNameBuilder.GetName(presentedItem);
            ItemType = typeInfo.Type;
            TypeIcon = typeInfo.TypeIcon;
         }
         else
         {
            ItemName = null;
            ItemType = null;
            TypeIcon = null;
         }

         // Level falls back to 0, and rarity to an empty name and white, when no item is
         // presented.
         ItemLevel = presentedItem != null ? presentedItem.Level.Value : 0;

         var rarityInfo = presentedItem != null ? _raritySettingsConfig.GetInfo(presentedItem.Rarity.Value) : null;

         ItemRarity = rarityInfo != null ? rarityInfo.Name : string.Empty;
         RarityColor = rarityInfo != null ? rarityInfo.Color : Color.white;
         // ItemType is overwritten here with the localized rarity and type strings joined by one
         // space and upper-cased. The type label from the config is therefore never shown on its
         // own.
         ItemType = (_localizationService.GetString(ItemRarity) + " " + _localizationService.GetString(ItemType)).ToUpper();

         OnPropertiesChanged(nameof(ItemName),
                             nameof(ItemType),
                             nameof(ItemRarity),
                             nameof(ItemLevel),
                             nameof(RarityColor),
                             nameof(TypeIcon));

         // Each flag needs both a presented item and a slot of the matching kind; the slot kind
         // alone does not make the stats visible.
         WeaponStatsVisible = _characterEquipmentSlotsIds.IsWeapon(SelectedSlotId) && presentedItem != null;
         ArmorStatsVisible = _characterEquipmentSlotsIds.IsArmor(SelectedSlotId) && presentedItem != null;

         OnPropertiesChanged(nameof(WeaponStatsVisible), nameof(ArmorStatsVisible));

         // Model.Stats must hold an entry keyed by the presented item's id, and also by the
         // reference item's id when there is one; First throws otherwise.
         var presentedItemStats = presentedItem != null
             ? Model.Stats.First(i => i.Key == presentedItem.Id.Value).Value
             : null;

         var referenceItemStats = referenceItem != null
             ? Model.Stats.First(i => i.Key == referenceItem.Id.Value).Value
             : null;

         var viewModel = new InventoryItemStatsModel
         {
            PresentedItem = presentedItem,
            PresentedItemStats = presentedItemStats,
            ReferenceItem = referenceItem,
            ReferenceItemStats = referenceItemStats
         };

         // Only one stats view-model is refreshed, and weapon takes precedence. The hidden one
         // keeps its previous data until it is shown again.
         if (WeaponStatsVisible)
         {
            WeaponStatsViewModel.UpdateModel(viewModel);
         }
         else if (ArmorStatsVisible)
         {
            ArmorStatsViewModel.UpdateModel(viewModel);
         }
      }

      private Item GetEquippedItem()
      {
         return EquippedItemId != null
             ? Model.Character.Equipment.Slots.First(s => s.Equipped != null && s.Equipped.Id.Value == EquippedItemId).Equipped
             : null;
      }

      private Item GetSelectedItem()
      {
         return SelectedItemId != null
             ? Model.Inventory.Items.First(i => i.Id.Value == SelectedItemId)
             : null;
      }

      public sealed class Factory : Factory<InventoryItemHintViewModel>
      {
      }
   }
}
