/*
 * One cell in the inventory list. On top of the base item view-model, it adds a new-item flag
 * refreshed from the model, an equipped flag set by the owning list, and a click that dispatches a
 * selection request.
 */
using Aftermath.Client.Models;
using Aftermath.Client.Signals;
using Aftermath.ClientConfigs;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels
{
   [Binding]
   public sealed class InventoryItemViewModel : BaseInventoryItemViewModel
   {
      private readonly ITrySelectInventoryItemAction _trySelectInventoryItemAction;

      /// <summary>
      /// Reads through to the current model, so it is only valid after UpdateModel has been called.
      /// </summary>
      public string InventoryItemId
      {
         get { return Model.Id.Value; }
      }

      [Binding]
      public bool IsNew { get; private set; }

      [Binding]
      public bool Equipped { get; private set; }

      public InventoryItemViewModel(InventoryItemIconsConfig inventoryItemIconsConfig,
          RaritySettingsConfig raritySettingsConfig,
          ITrySelectInventoryItemAction trySelectInventoryItemAction)
          : base(inventoryItemIconsConfig, raritySettingsConfig)
      {
         _trySelectInventoryItemAction = trySelectInventoryItemAction;
      }

      public override void UpdateModel(Item model)
      {
         base.UpdateModel(model);

         IsNew = Model.IsNew;
         OnPropertyChanged(nameof(IsNew));
      }

      /// <summary>
      /// Set by InventoryViewModel after each model update, because the item model alone does not
      /// say whether the item is equipped in the selected slot.
      /// </summary>
      public void SetEquipped(bool equipped)
      {
         Equipped = equipped;
         OnPropertyChanged(nameof(Equipped));
      }

      /// <summary>
      /// Only asks for selection with this cell's id. The Selected highlight is set by
      /// InventoryViewModel, not here.
      /// </summary>
      [Binding]
      public override void OnClick()
      {
         _trySelectInventoryItemAction.Dispatch(new TrySelectInventoryItemParameters
                                                {
                                                    ItemId = InventoryItemId
                                                });
      }

      public sealed class Factory : Factory<InventoryItemViewModel>
      {
      }
   }
}
