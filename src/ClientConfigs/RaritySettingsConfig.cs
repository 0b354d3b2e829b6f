/*
 * Maps rarity ids to a display name and a color.
 */
using System;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "RaritySettingsConfig",
                   menuName = "Configs/Rarity settings config")]
  public sealed class RaritySettingsConfig : Table<RarityInfo, string>
  {
    public RarityInfo GetInfo(string rarity)
    {
      return Fetch(rarity);
    }

    /// <summary>
    /// The level is whatever GetRowIndex returns for the id. It depends on where the row sits in
    /// the table, not on any stored field.
    /// </summary>
    public int GetRarityLevel(string rarity)
    {
      return GetRowIndex(rarity);
    }
  }

  [Serializable]
  public class RarityInfo : Row<string>
  {
    public string Name;

    public Color Color;
  }
}
