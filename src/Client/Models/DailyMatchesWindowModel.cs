/*
 * Pairs daily games progress with loot box info for one window.
 */
namespace Aftermath.Client.Models
{
    public sealed class DailyMatchesWindowModel
    {
        public DailyGamesInfo DailyGames;

        public LootboxesInfo Lootboxes;
    }
}
