/*
 * A player list, the current player entry, and league balance data.
 */
using System.Collections.Generic;

namespace Aftermath.Client.Models.Leagues
{
    public sealed class MyLeagueModel
    {
        public List<LeaguePlayer> Players;
        public LeaguePlayer CurrentPlayer;
        public LeaguesBalanceData LeaguesBalanceData;
    }
}
