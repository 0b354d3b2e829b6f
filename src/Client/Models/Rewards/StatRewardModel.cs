/*
 * Reward for a single stat change, always typed RewardType.Stat: stat id, value and delta.
 */
namespace Aftermath.Client.Models.Rewards
{
    public sealed class StatRewardModel : RewardModel
    {
        public string StatId;
        public float Value;
        public float Delta;

        public StatRewardModel() : base(RewardType.Stat) {}
    }
}
