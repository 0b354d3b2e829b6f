/*
 * Kinds of reward; LeaguePoints is 0, so an unset value reads as it.
 */
namespace Aftermath.Client.Models.Rewards {
    public enum RewardType {
        LeaguePoints,
        Lootbox, 
        Experience,
        Stat
    }
}
