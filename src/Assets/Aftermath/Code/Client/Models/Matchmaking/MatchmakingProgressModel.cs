/*
 * Holds one count, FoundPlayersCount, for showing how far matchmaking has progressed.
 */
namespace Assets.Aftermath.Code.Client.Models.Matchmaking
{
    public class MatchmakingProgressModel
    {
        public int FoundPlayersCount;
    }
}
