/*
 * Base for rewards tracking a level and value along with the increment just gained.
 */
namespace Aftermath.Client.Models.Rewards
{
    public abstract class ProgressionRewardModel : RewardModel
    {
        public int Level;
        public int Value;
        public int Increment;

        protected ProgressionRewardModel(RewardType rewardType) : base(rewardType) {}
    }
}
