/*
 * Maps a CharacterModel onto what the character's visual representation binds to: a weapon scheme
 * from the provider, one prefab path per armor slot from the equipment parts config, and the
 * animation context. UpdateModel refreshes the weapon first, then the four armor slots, then the
 * animation context. Weapon and armor raise their notification only when the value actually
 * differs. A missing weapon or armor item maps to null, so the view receives null for that slot.
 */
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Models;
using Aftermath.ClientConfigs;
using System;
using Aftermath.Client.Presentation.Providers;
using Aftermath.Client.Views.UI.Components.Weapons;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class CharacterViewModel : Aftermath.IoC.View.ViewModel<CharacterModel>
    {
        private readonly IWeaponSchemeProvider _weaponSchemeProvider;
        private readonly CharacterEquipmentPartsConfig _characterEquipmentPartsConfig;
        /// <summary>
        /// These backing fields are passed by ref to UpdateArmorPart, so one helper can compare and
        /// write any slot.
        /// </summary>
        private string _helmetPrefabPath;
        private string _gauntletsPrefabPath;
        private string _vestPrefabPath;
        private string _bootsPrefabPath;
        private CharacterAnimationContext _animationContext;

        [Binding]
        public WeaponScheme WeaponScheme { get; private set; }

        [Binding]
        public string HelmetPrefabPath => _helmetPrefabPath;

        [Binding]
        public string GauntletsPrefabPath => _gauntletsPrefabPath;

        [Binding]
        public string VestPrefabPath => _vestPrefabPath;

        [Binding]
        public string BootsPrefabPath => _bootsPrefabPath;

        [Binding]
        public CharacterAnimationContext AnimationContext { get; private set; }

        public CharacterViewModel(CharacterEquipmentPartsConfig characterEquipmentPartsConfig, IWeaponSchemeProvider weaponSchemeProvider)
        {
            _characterEquipmentPartsConfig = characterEquipmentPartsConfig;
            _weaponSchemeProvider = weaponSchemeProvider;
        }

        public override void UpdateModel(CharacterModel model)
        {
            base.UpdateModel(model);

            UpdateWeaponScheme();
            UpdateArmor();

            AnimationContext = Model.AnimationContext;
            // Unlike the weapon and armor values, this notification is raised on every update,
            // even when the context is unchanged.
            OnPropertyChanged(nameof(AnimationContext));
        }

        private void UpdateWeaponScheme()
        {
            var weaponScheme = Model.Weapon != null ? _weaponSchemeProvider.Get(Model.Weapon) : null;
            // This is a reference comparison, so a provider that returns a new but equal scheme
            // object re-notifies on every update.
            if (!ReferenceEquals(WeaponScheme, weaponScheme))
            {
                WeaponScheme = weaponScheme;
                OnPropertyChanged(nameof(WeaponScheme));
            }
        }

        private void UpdateArmor()
        {
            UpdateArmorPart(Model.Helmet, ref _helmetPrefabPath, () => OnPropertyChanged(nameof(HelmetPrefabPath)));
            UpdateArmorPart(Model.Gauntlets, ref _gauntletsPrefabPath, () => OnPropertyChanged(nameof(GauntletsPrefabPath)));
            UpdateArmorPart(Model.Vest, ref _vestPrefabPath, () => OnPropertyChanged(nameof(VestPrefabPath)));
            UpdateArmorPart(Model.Boots, ref _bootsPrefabPath, () => OnPropertyChanged(nameof(BootsPrefabPath)));
        }

        private void UpdateArmorPart(Item item, ref string armorPartPrefabPath, Action onUpdated)
        {
            // The path is keyed by the model id of the first component of the item's view, so an
            // equipped item needs at least one component. A null item yields a null path, which
            // clears the slot.
            var prefabPath = item != null ? _characterEquipmentPartsConfig.GetPrefabPath(item.Visuals.View.Components[0].Model.Id) : null;
            // String inequality compares by value, so an identical path raises no notification.
            if (armorPartPrefabPath != prefabPath)
            {
                armorPartPrefabPath = prefabPath;
                // The callback names the property, since the ref parameter alone cannot tell which
                // property it backs.
                onUpdated();
            }
        }
    }
}
