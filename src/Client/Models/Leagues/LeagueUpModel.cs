/*
 * Result of a league change: the new league id and points, a direction flag, and a reward list
 * that starts empty.
 */
using System.Collections.Generic;
using Aftermath.Client.Models.Rewards;

namespace Aftermath.Client.Models.Leagues
{
    public sealed class LeagueUpModel
    {
        public string NewLeagueId;
        public int NewLeaguePoints;
        public bool IsUpLeague;

        public List<RewardModel> RewardModels = new List<RewardModel>();
    }
}
