/*
 * The player's league id, rank points and league change info; IsLeagueAvaliable starts true while
 * the other flags start false.
 */
namespace Aftermath.Client.Models.Leagues
{
    public sealed class PlayerCurrentLeagueModel
    {
        public string LeagueId;
        public bool IsLeagueAvaliable = true;

        public bool IsLeagueViewed;

        public bool IsLeagueChanged;
        public string PreviousLeagueId;
        public string PreviousLeagueLootBoxReward;
        public int RankPoints;
    }
}
