/*
 * Results of one match: game id, score, character and earned rewards.
 */
using System.Collections.Generic;
using Aftermath.Client.Models.Rewards;

namespace Aftermath.Client.Models.PostCombat
{
    public sealed class MatchResultsModel
    {
        public string GameId;
        public MatchScore Score;
        public Character Character;

        public List<RewardModel> Rewards;
    }
}
