/*
 * Client analytics sink. It tracks client id, social page opens, battle start data and finish
 * statistics, matchmaking and app start funnel steps with timings, tutorial page views, rating,
 * league window views and errors. HardFlushEvents is the explicit flush call.
 */
using System.Collections.Generic;

namespace Aftermath.Client.Analytics
{
    public interface IClientAnalytics
    {
        void TrackClientId(string id);
        void TrackOpenFacebookPage();
        void TrackBattleFinishTechnical(GameplayTechnicalStatistics data);
        void TrackMatchmaker(MatchmakerSteps step, int time);
        void TrackTutorialPages(string source, HashSet<string> names, bool isLookSelf);
        void TrackTutorialPage(string source, string name, bool isLookSelf);
        void HardFlushEvents();
        void TrackCurrentPlayerRaiting(int rankPoints);
        void TrackBattleStart(AnalyticBattleStartData analyticBattleStartData);
        void TrackLeagueWindow(int myRankSeen, int globalRankSeen);
        void TrackError(string type, string name, string source);
        void TrackAppStartFunnel(AppStartStep status, long elapsedMilliseconds);
    }
}
