/*
 * Groups the daily-games info and the lootbox info into one model.
 */
using Aftermath.Common;

namespace Aftermath.Client.Models
{
    public sealed class LootBoxesModel
    {
        public DailyGamesInfo DailyGames;
        public LootboxesInfo Lootboxes;
    }
}
