/*
 * Holds string keys for music and sound cues used in the lobby, match search, weapon switching,
 * match results and battle timing, so callers share one spelling for each key.
 */
namespace Aftermath.Client.Services
{
    public sealed class SoundId
    {
        public const string LobbyMusic               = "LobbyMusic";
        public const string BattleMusic              = "BattleMusic";
        public const string WarmupLoop               = "WarmupLoop";

        public const string InventoryItemEquipped    = "InventoryItemEquipped";
        public const string InventoryItemScrapped    = "InventoryItemScrapped";

        public const string MatchSearchStarted       = "MatchSearchStarted";
        public const string MatchSearchFinished      = "MatchSearchFinished";
        
        public const string SwitchToPrimaryWeapon    = "SwitchToPrimaryWeapon";
        public const string SwitchToSecondaryWeapon  = "SwitchToSecondaryWeapon";
        public const string SwitchToDefaultWeapon    = "SwitchToDefaultWeapon";

        public const string YouWinMatch              = "YouWinMatch";
        public const string YouLoseMatch             = "YouLoseMatch";
        public const string YouDrawMatch             = "YouDrawMatch";

        public const string InventoryFull            = "InventoryFull";

        public const string LastSecondsCounter       = "LastSecondsCounter";

        public const string BattleBegins             = "BattleBegins";

        /// <summary>
        /// Unlike the other constants, its value is not its own name: it is MusicState.
        /// </summary>
        public  const string LobbyMusicState          = "MusicState";
    }
}
