/*
 * Maps each gameplay event type to the text, color and suppression time of its floating message.
 * It also stores one minimum interval between publishings that applies to every event type.
 * Lookups go through the inherited Fetch, keyed by event type.
 */
using System;
using UnityEngine;
using Aftermath.ClientConfigs;
using Aftermath.Common.WorldState.FloatingMessages;

namespace Assets.Aftermath.Code.ClientConfigs
{
  [CreateAssetMenu(fileName = "FloatingMessagesPresentationConfig",
                   menuName = "Configs/Floating Messages Presentation Config")]
  public class FloatingMessagesPresentationConfig : Table<FloatingMessageInfo, GameplayEventType>
  {
    [SerializeField] private float _minPublishingInterval;

    public float MinPublishingInterval
    {
      get { return _minPublishingInterval; }
    }

    public FloatingMessageInfo GetFloatingMessageInfo(GameplayEventType type)
    {
      return Fetch(type);
    }
  }

  [Serializable]
  public class FloatingMessageInfo : Row<GameplayEventType>
  {
    public string Text;
    public Color Color;
    /// <summary>
    /// Each row keeps its own time value next to the table-wide MinPublishingInterval. This class
    /// only stores the value; it does not apply it.
    /// </summary>
    public float SuppressionTime;
  }
}
