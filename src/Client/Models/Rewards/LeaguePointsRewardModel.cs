/*
 * Reward holding the number of league points granted, with a caller-chosen reward type.
 */
namespace Aftermath.Client.Models.Rewards
{
    public sealed class LeaguePointsRewardModel : RewardModel
    {
        public LeaguePointsRewardModel(RewardType rewardType, int points) : base(rewardType)
        {
            Points = points;
        }

        public int Points { get; private set; }
    }
}
