/*
 * Per-session player state: character, lootboxes, daily games, played-game counts, name and
 * pending match results.
 */
using Aftermath.Common;

namespace Aftermath.Client.Models
{
    public sealed class SessionModel
    {
        public Character Character;
        public LootboxesInfo Lootboxes;
        public DailyGamesInfo DailyGames;
        public int PlayedGames;
        public string PlayerName;
        public int GamesToUnlockGrenade;
        public bool MatchResultsWaiting;
    }
}
