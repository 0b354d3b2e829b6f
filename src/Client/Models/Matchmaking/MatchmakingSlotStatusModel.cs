/*
 * Holds whether one matchmaking slot has found a player.
 */
namespace Aftermath.Client.Models.Matchmaking
{
    public class MatchmakingSlotStatusModel
    {
        public bool PlayerIsFound;
    }
}
