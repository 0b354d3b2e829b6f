using System.Linq;

using Aftermath.Client.Views.UI.Components.Weapons;
using Aftermath.ClientConfigs;

namespace Aftermath.Client.Presentation.Factories
{
    /// <summary>
    /// Builds a WeaponScheme for an item. Each visual component id maps to a prefab path from the
    /// equipment parts config. The view parameters matching the item type supply the animation type
    /// and reload sound.
    /// </summary>
    public sealed class WeaponSchemeFactory : IWeaponSchemeFactory
    {
        private readonly CharacterEquipmentPartsConfig _characterEquipmentPartsConfig;
        private readonly WeaponTypeViewConfig _weaponTypeViewConfig;

        public WeaponSchemeFactory(CharacterEquipmentPartsConfig characterEquipmentPartsConfig, WeaponTypeViewConfig weaponTypeViewConfig)
        {
            _characterEquipmentPartsConfig = characterEquipmentPartsConfig;
            _weaponTypeViewConfig = weaponTypeViewConfig;
        }

        WeaponScheme IWeaponSchemeFactory.CreateWeaponScheme(Item item)
        {
            // Keys are component ids, so duplicate ids throw ArgumentException.
            var weaponView = item.Visuals.View.Components.ToDictionary(c => c.Id.Value, c => _characterEquipmentPartsConfig.GetPrefabPath(c.Model.Id));
            // First throws InvalidOperationException when no view parameters exist for the item
            // type.
            var weaponParameters = _weaponTypeViewConfig.WeaponViewParameterses.First(p => p.Id == item.Type.Value);
            var weaponAnimationType = weaponParameters.AnimationType;
            return new WeaponScheme(weaponView, weaponAnimationType, weaponParameters.ReloadSound);
        }
    }
}
