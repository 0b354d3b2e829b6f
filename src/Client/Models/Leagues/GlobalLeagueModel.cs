/*
 * A global league player list, initialised empty rather than null.
 */
using System.Collections.Generic;

namespace Aftermath.Client.Models.Leagues
{
    public sealed class GlobalLeagueModel
    {
        public List<LeaguePlayer> Players = new List<LeaguePlayer>();
    }
}
