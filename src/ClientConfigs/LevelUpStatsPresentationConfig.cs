/*
 * Maps stat ids to a display name and an icon for level-up presentation, through the inherited
 * Fetch.
 */
using System;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "LevelUpStatsPresentationConfig", menuName = "Configs/Level Up Stats Presentation Config")]
  public sealed class LevelUpStatsPresentationConfig : Table<StatInfo, string>
  {
    public StatInfo GetInfo(string statId)
    {
      return Fetch(statId);
    }
  }

  [Serializable]
  public class StatInfo : Row<string>
  {
    public string Name;
    public Sprite Icon;
  }
}
