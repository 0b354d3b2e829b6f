/*
 * Maps league ids to a localization key and to small, big and background sprites. It also holds a
 * minimum length for the top players list.
 */
using System;
using UnityEngine;

namespace Aftermath.ClientConfigs.Leaderboards
{
  [CreateAssetMenu(fileName = "LeaguesConfig", menuName = "Configs/Leagues Config")]
  public sealed class LeaguesConfig : Table<LeagueConfig, string>
  {
    [SerializeField] private int _topPlayersListMinLength;

    public int TopPlayersListMinLength
    {
      get { return _topPlayersListMinLength; }
    }

    /// <summary>
    /// Goes through the inherited Fetch, keyed by league id.
    /// </summary>
    public LeagueConfig GetLeague(string id)
    {
      return Fetch(id);
    }
  }

  [Serializable]
  public sealed class LeagueConfig : Row<string>
  {
    public string IdLocalizationKey;

    public Sprite SmallIcon;
    public Sprite BigIcon;
    public Sprite Background;
  }
}
