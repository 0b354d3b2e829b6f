/*
 * Shows one item revealed from a chest. The base class supplies the icon and rarity; this class
 * adds an appearance delay and a background material, both fixed at creation through the factory.
 * It also adds a name, a type and a combined rarity-and-type label, all rebuilt in UpdateModel.
 * Clicking a revealed item does nothing.
 */
using Aftermath.Client.Services;
using Aftermath.ClientConfigs;
using Aftermath.Client.Services.Localization;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class ChestItemViewModel : Aftermath.Client.Presentation.ViewModels.BaseInventoryItemViewModel
    {
        /// <summary>
        /// The factory's float and Material become the constructor's appearanceDelay and
        /// background; the remaining parameters are injected.
        /// </summary>
        public sealed class Factory : Zenject.Factory<float, Material, ChestItemViewModel> { }

        private readonly InventoryItemNameBuilder _inventoryItemNameBuilder;
        private readonly InventoryItemTypesConfig _inventoryItemTypesConfig;
        private readonly ILocalizationService _localizationService;

        [Binding]
        public float AppearanceDelay { get; private set; }

        [Binding]
        public Material Background { get; private set; }

        [Binding]
        public string ItemName { get; private set; }

        [Binding]
        public string ItemType { get; private set; }

        [Binding]
        public string RarityAndType { get; private set; }

        [Binding]
        public ILocalizationService LocalizationService
        {
            get { return _localizationService; }
        }

        public ChestItemViewModel(float appearanceDelay,
            Material background,
            InventoryItemNameBuilder inventoryItemNameBuilder,
            InventoryItemTypesConfig inventoryItemTypesConfig,
            InventoryItemIconsConfig inventoryItemIconsConfig,
            RaritySettingsConfig raritySettingsConfig,
            ILocalizationService localizationService)
            : base(inventoryItemIconsConfig, raritySettingsConfig)
        {
            _inventoryItemNameBuilder = inventoryItemNameBuilder;
            _inventoryItemTypesConfig = inventoryItemTypesConfig;
            _localizationService = localizationService;
            AppearanceDelay = appearanceDelay;
            Background = background;
        }

        public override void UpdateModel(Item model)
        {
            base.UpdateModel(model);
            ItemName = Model != null ? _inventoryItemNameBuilder.GetName(Model) : null;
            // The type text is taken from the config entry for the item's type value; it is null
            // when there is no model.
            ItemType = Model != null ? _inventoryItemTypesConfig.GetType(Model.Type.Value).Type : null;
            // The label joins the localized Rarity and ItemType with a space and upper-cases them
            // using the current culture. For example, "Rare" and "Rifle" become "RARE RIFLE".
            RarityAndType = (_localizationService.GetString(Rarity) + " " + _localizationService.GetString(ItemType)).ToUpper();
            OnPropertiesChanged("ItemName", "ItemType", "RarityAndType");
        }

        [Binding]
        public override void OnClick()
        {
        }
    }
}
