/*
 * Picks the kill log color for a player status from three colors set in the inspector.
 */
using Aftermath.Client.GamePlay.Presentation.KillLog;
using UnityEngine;

namespace Aftermath.ClientConfigs.KillLog
{
  [CreateAssetMenu(fileName = "KillLogMsgPresentationConfig",
                   menuName = "Configs/Kill Log Msg Presentation Config")]
  public sealed class KillLogMsgPresentationConfig : ScriptableObject
  {
    [SerializeField] private Color _teammateColor;
    [SerializeField] private Color _opponentColor;
    [SerializeField] private Color _localPlayerColor;

    /// <summary>
    /// Any status other than Teammate, Opponent or Local falls through the switch and gets white. A
    /// new status value needs its own case to get a configured color.
    /// </summary>
    public Color GetColor(PlayerStatus playerStatus)
    {
      switch (playerStatus)
      {
        case PlayerStatus.Teammate:
          return _teammateColor;
        case PlayerStatus.Opponent:
          return _opponentColor;
        case PlayerStatus.Local:
          return _localPlayerColor;
      }

      return Color.white;
    }
  }
}
