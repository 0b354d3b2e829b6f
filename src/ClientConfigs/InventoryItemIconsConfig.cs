/*
 * Maps icon ids to a regular icon and a battle icon. Ids that have no row fall back to a single
 * default sprite.
 */
using System;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "InventoryItemIconsConfig",
                   menuName = "Configs/Inventory Item Icons Config")]
  public sealed class InventoryItemIconsConfig : Table<InventoryItemIconInfo, string>
  {
    [SerializeField] private Sprite _defaultIcon;

    public Sprite GetIcon(string iconId)
    {
      var info = GetInfo(iconId);
      return info != null ? info.Icon : _defaultIcon;
    }

    public Sprite GetBattleIcon(string iconId)
    {
      var info = GetInfo(iconId);
      return info != null ? info.BattleIcon : _defaultIcon;
    }

    /// <summary>
    /// Uses TryFetch, so an id with no row yields null here and the public getters switch to
    /// _defaultIcon. A row that exists but has an empty sprite field returns that empty sprite, not
    /// the default.
    /// </summary>
    private InventoryItemIconInfo GetInfo(string iconId)
    {
      var info = TryFetch(iconId);
      return info;
    }
  }

  [Serializable]
  public class InventoryItemIconInfo : Row<string>
  {
    public Sprite Icon;

    public Sprite BattleIcon;
  }
}
