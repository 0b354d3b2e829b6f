/*
 * Resolves lootbox visuals. Each row maps a visual id to chest sprites, a chest view and a content
 * material.
 */
using Aftermath.Client.Models;
using Aftermath.Client.Views.Chests;
using System;
using System.Linq;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "LootboxesVisualsConfig",
                   menuName = "Configs/Lootboxes Visuals Config")]

  public sealed class LootboxesVisualsConfig : Table<LootboxVisualInfo, string>
  {
    public LootboxVisual GetLootboxVisual(string visualId)
    {
      // The table lookup runs before .Visual is read, so the visual is taken from whatever row
      // Fetch returns for this id.
      return Fetch(visualId).Visual;
    }

    /// <summary>
    /// First maps a lootbox id to its visual id through the server config's lootbox list, then
    /// looks that visual id up here. First throws InvalidOperationException when no lootbox has the
    /// id.
    /// </summary>
    public LootboxVisual GetVisual(string id, ServerConfigModel serverConfigModel)
    {
      var lootBox = serverConfigModel.ClientMetaConfig.LootBoxesConfig.LootBoxes.First(i => i.Id.Value == id);
      return GetLootboxVisual(lootBox.VisualId.Value);
    }
  }

  [Serializable]
  public sealed class LootboxVisual
  {
    public Sprite ChestIcon;
    public Sprite OpenChestIcon;
    public Sprite ChestSmallIcon;
    public ChestView ChestOriginal;
    public Material ContentIcon;
  }

  [Serializable]
  public sealed class LootboxVisualInfo : Row<string>
  {
    public LootboxVisual Visual;
  }
}
