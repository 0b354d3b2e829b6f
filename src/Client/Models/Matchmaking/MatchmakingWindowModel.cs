/*
 * Matchmaking window state: tutorial slide shown, per-slot status and search time in seconds.
 */
using Assets.Aftermath.Code.Client.Models.Matchmaking;

namespace Aftermath.Client.Models.Matchmaking
{
    public sealed class MatchmakingWindowModel
    {
        public int TutorialSlideIndex;
        public MatchmakingSlotStatusModel[] ProgressSlots;
        public int FindTimeInSec;
    }
}
