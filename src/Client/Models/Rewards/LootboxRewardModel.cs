/*
 * Reward granting Count lootboxes of the given id. The reward type is passed in rather than fixed,
 * so callers choose how it is classed.
 */
namespace Aftermath.Client.Models.Rewards
{
    public sealed class LootboxRewardModel : RewardModel
    {
        public LootboxRewardModel(RewardType rewardType, string lootboxId, int count) : base(rewardType)
        {
            LootboxId = lootboxId;
            Count = count;
        }

        public string LootboxId { get; private set; }
        public int Count { get; private set; }
    }
}
