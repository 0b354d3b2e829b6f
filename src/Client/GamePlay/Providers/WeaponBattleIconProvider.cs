/*
 * Returns the in-battle icon sprite for a weapon id by asking the inventory icon config. Nothing
 * is cached here, so each call goes to the config.
 */
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Providers
{
  public sealed class WeaponBattleIconProvider : IProvider<string, Sprite>
  {
    private readonly InventoryItemIconsConfig _inventoryItemIconsConfig;

    public WeaponBattleIconProvider(InventoryItemIconsConfig inventoryItemIconsConfig)
    {
      _inventoryItemIconsConfig = inventoryItemIconsConfig;
    }

    public Sprite Get(string weaponId) => _inventoryItemIconsConfig.GetBattleIcon(weaponId);
  }
}
