/*
 * Shared base for item view models. It derives the icon, level, rarity name and color from an Item
 * and its configs, and tracks a bindable selection flag. Subclasses supply the click behavior.
 * UpdateModel accepts null, which resets the display.
 */
using UnityEngine;

using System.Linq;


using Aftermath.ClientConfigs;

using Aftermath.IoC.View;

using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels
{
    public abstract class BaseInventoryItemViewModel : ViewModel<Item>
    {
        private readonly InventoryItemIconsConfig _inventoryItemIconsConfig;
        private readonly RaritySettingsConfig _raritySettingsConfig;

        private bool _selected;

        protected BaseInventoryItemViewModel(InventoryItemIconsConfig inventoryItemIconsConfig,
            RaritySettingsConfig raritySettingsConfig)
        {
            _inventoryItemIconsConfig = inventoryItemIconsConfig;
            _raritySettingsConfig = raritySettingsConfig;
        }

        [Binding]
        public Sprite ItemIcon { get; private set; }

        [Binding]
        public int Level { get; private set; }

        [Binding]
        public bool LevelVisible { get; private set; }

        [Binding]
        public string Rarity { get; private set; }

        [Binding]
        public Color RarityColor { get; private set; }

        [Binding]
        public bool Selected
        {
            get { return _selected; }
            // Raises a change only when the value differs, so setting the same state is silent.
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    OnPropertyChanged(nameof(Selected));
                }
            }
        }

        /// <summary>
        /// Reads the Model property after the base call. A null model gives no icon, level 0, empty
        /// rarity, white color and a hidden level.
        /// </summary>
        public override void UpdateModel(Item model)
        {
            base.UpdateModel(model);

            var rarityInfo = Model != null ? _raritySettingsConfig.GetInfo(Model.Rarity.Value) : null;

            // Icon comes from the component with id "body". First throws InvalidOperationException
            // when the item has none.
            ItemIcon = Model != null ? _inventoryItemIconsConfig.GetIcon(Model.Visuals.View.Components.First(i => i.Id.Value == "body").Model.Id) : null;

            Level = Model != null ? Model.Level.Value : 0;

            // GetInfo may return null. The fallbacks then are an empty name and white.
            Rarity = rarityInfo != null ? rarityInfo.Name : string.Empty;
            RarityColor = rarityInfo != null ? rarityInfo.Color : Color.white;

            LevelVisible = Model != null;

            // Selected is not in this batch, since its own setter raises it.
            OnPropertiesChanged(nameof(ItemIcon), nameof(Level), nameof(Rarity), nameof(RarityColor), nameof(LevelVisible));
        }

        public abstract void OnClick();
    }
}
