/*
 * Reports how many ranks the player saw in the league window, their own and the global list, then
 * zeroes both counters on the shared data object so the next report counts only views seen after
 * it.
 */
using Aftermath.Client.Analytics;


namespace Assets.Aftermath.Code.Client.Commands.Analytics
{
    public class SendLeagueWindowAnalyticsCommand : global::Aftermath.IoC.Commands.ICommand
    {
        private readonly IClientAnalytics _clientAnalytics;
        private readonly LeagueAnalyticData _leagueAnalyticData;
        public SendLeagueWindowAnalyticsCommand(IClientAnalytics clientAnalytics, LeagueAnalyticData leagueAnalyticData)
        {
            _clientAnalytics = clientAnalytics;
            _leagueAnalyticData = leagueAnalyticData;
        }


        public void Execute()
        {
            _clientAnalytics.TrackLeagueWindow(_leagueAnalyticData.MyRankSeen, _leagueAnalyticData.GlobalRankSeen);
            _leagueAnalyticData.MyRankSeen = 0;
            _leagueAnalyticData.GlobalRankSeen = 0;

        }       
    }
}
