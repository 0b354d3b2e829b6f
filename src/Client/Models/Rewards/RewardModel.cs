/*
 * Base for every reward model. It stores the RewardType that callers switch on.
 */
namespace Aftermath.Client.Models.Rewards
{
    public abstract class RewardModel
    {
        protected RewardModel(RewardType rewardType)
        {
            RewardType = rewardType;
        }

        public RewardType RewardType { get; protected set; }
    }
}
