/*
 * Builds a weapon's view scheme from the game state's rule book. Each view component of the weapon
 * instance maps its name to a prefab path. The weapon's item type picks the animation type and
 * reload sound from the view config.
 */
using System.Collections.Generic;
using System.Linq;
using Aftermath.ClientConfigs;
using Aftermath.Client.Views.UI.Components.Weapons;
using Aftermath.Common;
using Zenject;

namespace Aftermath.Client.GamePlay.Providers.Weapons
{
  public sealed class WeaponSchemeFactory : IFactory<uint, GameState, WeaponScheme>
  {
    private readonly CharacterEquipmentPartsConfig _characterEquipmentPartsConfig;
    private readonly WeaponTypeViewConfig _weaponTypeViewConfig;

    public WeaponSchemeFactory(WeaponTypeViewConfig weaponTypeViewConfig,
      CharacterEquipmentPartsConfig characterEquipmentPartsConfig)
    {
      _weaponTypeViewConfig = weaponTypeViewConfig;
      _characterEquipmentPartsConfig = characterEquipmentPartsConfig;
    }

    public WeaponScheme Create(uint weaponId, GameState gs)
    {
      var item = gs.RuleBook.ItemInstance[weaponId];
      var itemType = item.ItemType.ItemType.Name;
      var keyValues =
        from entry in gs.RuleBook.ItemViewComponent
        where entry.Value.ItemInstance.Id == weaponId
        select new KeyValuePair<string, string>(entry.Value.Name,
          _characterEquipmentPartsConfig.GetPrefabPath(entry.Value.Model));
      // Two view components of the same weapon with one name make ToDictionary throw.
      var schemes = keyValues.ToDictionary(x => x.Key, x => x.Value);

      WeaponViewParameters viewParameters =
        _weaponTypeViewConfig.WeaponViewParameterses.Find(x => x.Id == itemType);
      WeaponAnimationType weaponType = viewParameters.AnimationType;

      return new WeaponScheme(schemes, weaponType, viewParameters.ReloadSound);
    }
  }
}
