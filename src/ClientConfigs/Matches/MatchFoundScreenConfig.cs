/*
 * Holds per-map data for the match found screen, keyed by map id. Each row has name and mode
 * localization keys, minimap and background sprites, and a list of description notes. Each note
 * pairs an icon with a localization key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.ClientConfigs.Matches
{
  [Serializable]
  public class MapDescriptionNoteModel
  {
    public Sprite Icon;
    public string DescriptionKey;
  }

  [CreateAssetMenu(fileName = "MatchFoundScreenConfig", menuName = "Configs/Match found screen config")]
  public class MatchFoundScreenConfig : Table<MatchFoundScreenConfig.MapData, string>
  {
    /// <summary>
    /// Goes through TryFetch rather than Fetch, unlike most tables here.
    /// </summary>
    public MapData Find(string mapId)
    {
      return TryFetch(mapId);
    }

    [Serializable]
    public class MapData : Row<string>
    {
      public string MapNameKey;
      public Sprite MiniMap;
      public Sprite Background;
      public string MapModeKey;
      public List<MapDescriptionNoteModel> MapDescriptionNoteses;
    }
  }
}
