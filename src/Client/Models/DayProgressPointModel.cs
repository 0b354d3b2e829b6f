/*
 * One loot box point with a flag that tells whether it has been reached.
 */
namespace Aftermath.Client.Models
{
    public sealed class DayProgressPointModel
    {
        public LootboxesInfo.Lootbox Lootbox;

        public bool IsReached;
    }
}
