/*
 * Plain holder for two rank values, with no logic.
 */
namespace Aftermath.Client.Analytics
{
    public class LeagueAnalyticData
    {
        public int MyRankSeen;
        public int GlobalRankSeen;
    }
}
