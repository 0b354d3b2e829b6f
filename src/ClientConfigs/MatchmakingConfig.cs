/*
 * Holds matchmaking settings: team size, map name, a start time for bot matches, limits for the
 * fake finding progress, and icons for found and not-found players.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "MatchmakingConfig", menuName = "Configs/Matchmaking Config")]
  public sealed class MatchmakingConfig : ScriptableObject
  {
    public int TeamSize;
    public string MapName;

    public int TimeForWhenBotsMatchStart;

    public int MaxFakeFindingPlayers;

    public int MinNextFakeProgress;
    public int MaxNextFakeProgress;

    [SerializeField] private Sprite _foundPlayerIcon;

    [SerializeField] private Sprite _notFoundPlayerIcon;


    /// <summary>
    /// true picks the found icon, and false picks the not-found one.
    /// </summary>
    public Sprite GetStatusIcon(bool isFound)
    {
      return isFound ? _foundPlayerIcon : _notFoundPlayerIcon;
    }
  }
}
