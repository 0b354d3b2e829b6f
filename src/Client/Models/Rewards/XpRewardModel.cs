/*
 * Progression reward fixed to RewardType.Experience.
 */
namespace Aftermath.Client.Models.Rewards
{
    public sealed class XpRewardModel : ProgressionRewardModel
    {
        public XpRewardModel() : base(RewardType.Experience) {}
    }
}
