/*
 * Returns a weapon's general icon sprite from the inventory icon config, where the battle icon
 * provider asks the same config for its battle icon.
 */
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Providers
{
  public sealed class WeaponMetaIconProvider : IProvider<string, Sprite>
  {
    private readonly InventoryItemIconsConfig _inventoryItemIconsConfig;

    public WeaponMetaIconProvider(InventoryItemIconsConfig inventoryItemIconsConfig)
    {
      _inventoryItemIconsConfig = inventoryItemIconsConfig;
    }

    public Sprite Get(string weaponId) => _inventoryItemIconsConfig.GetIcon(weaponId);
  }
}
