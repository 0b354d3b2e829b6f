/*
 * Starts and stops a matchmaking progress tracker and feeds it MatchmakingProgressModel states.
 */
using Assets.Aftermath.Code.Client.Models.Matchmaking;

namespace Aftermath.Client.Services.Match {
    public interface IFindingMatchProgressService {
        void Start();
        void Stop();
        void SetState(MatchmakingProgressModel model);
    }
}
