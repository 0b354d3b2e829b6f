/*
 * Stores hint lookup and layout data. The table rows give an interest radius for each object of
 * interest. Separate lists hold UI hint points, world hint points and localization keys, next to
 * id counters and a played-match threshold. Each lookup is a linear scan that returns the first
 * match, with a fallback value when nothing matches.
 */
using Aftermath.Client.Core.Common;
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.GamePlay.Models.Hints;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.ClientConfigs.Hints
{
  [CreateAssetMenu(fileName = "HintsConfig", menuName = "Configs/Hints Config")]
  public class HintsConfig : Table<HintRadiusOfInterest, ObjectOfInterest>
  {
    public List<UiHintPoint> UiHintPoints;
    public List<WorldHintPoint> WorldHintPoints;

    public List<HintLocalizationKey> HintLocalizationKeys;

    public string CurrentStorageVersion = "0.7";

    public int NextParentPointId;
    public int NextAnimationPointId;

    public int PlayedMatchToDisableForOldPlayers = 1;

    /// <summary>
    /// Scans the inherited rows directly, and an interest with no row yields 0f. ObjectOfInterest
    /// is compared with ==, so a combined flag value only matches a row holding exactly that value.
    /// </summary>
    public float GetRadiusOfInterest(ObjectOfInterest interest)
    {
      for (var i = 0; i < _rows.Length; i++)
      {
        if (_rows[i].Key == interest)
        {
          return _rows[i].Radius;
        }
      }

      return 0f;
    }

    /// <summary>
    /// Returns None when no world hint point has this id.
    /// </summary>
    public ObjectOfInterest GetWorldHintObjectOfInterest(string hintId)
    {
      for (var i = 0; i < WorldHintPoints.Count; i++)
      {
        var worldHintPoint = WorldHintPoints[i];
        if (worldHintPoint.Key == hintId)
        {
          return worldHintPoint.ObjectOfInterest;
        }
      }

      return ObjectOfInterest.None;
    }

    /// <summary>
    /// Any id that is not among the world hint points, unknown ids included, is reported as UI.
    /// </summary>
    public HintPlace GetHintPlace(string hintId)
    {
      for (var i = 0; i < WorldHintPoints.Count; i++)
      {
        var worldHintPoint = WorldHintPoints[i];
        if (worldHintPoint.Key == hintId)
        {
          return HintPlace.World;
        }
      }

      return HintPlace.UI;
    }
  }

  [Serializable]
  public class HintRadiusOfInterest : Row<ObjectOfInterest>
  {
    public float Radius;
  }


  [Serializable]
  public class UiHintPoint : Row<int>
  {
    public List<string> HintsId;
    public Vector2 Position;
    public Vector2 AnchorMin;
    public Vector2 AnchorMax;
    public List<int> AnimationsId;
  }

  [Serializable]
  public class HintLocalizationKey : Row<string>
  {
    public string Description;
  }

  [Serializable]
  public class WorldHintPoint : Row<string>
  {
    public Vector3 Offset;
    /// <summary>
    /// EnumFlag marks this value as a flags combination in the inspector.
    /// </summary>
    [EnumFlag]
    public ObjectOfInterest ObjectOfInterest;
  }
}
