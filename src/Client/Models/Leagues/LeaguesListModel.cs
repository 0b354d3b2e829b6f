/*
 * Pairs league balance data with the current player's entry.
 */
namespace Aftermath.Client.Models.Leagues
{
    public sealed class LeaguesListModel
    {
        public LeaguesBalanceData LeaguesBalanceData;
        public LeaguePlayer CurrentPlayer;
    }
}
