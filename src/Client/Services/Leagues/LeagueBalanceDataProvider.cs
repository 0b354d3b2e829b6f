/*
 * Builds league balance data once from the server's leaderboard config and then keeps returning
 * the cached result. Each rank in the config becomes one league carrying its rank ID and points
 * barrier, in config order.
 */
using com.solvovel.aftermath.gameconfig.model.client.transport;

namespace Aftermath.Client.Services.Leagues
{
    public sealed class LeagueBalanceDataProvider
    {
        private Models.Leagues.LeaguesBalanceData _leaguesBalanceData;
        private readonly Models.Leagues.LeaguesBalanceData.Factory _balanceDataFactory;
        private readonly Models.Leagues.LeaguesBalanceData.League.Factory _leagueFactory;

        private readonly Models.ServerConfigModel _serverConfigModel;

        public LeagueBalanceDataProvider(Models.Leagues.LeaguesBalanceData.Factory balanceDataFactory,
                                         Models.Leagues.LeaguesBalanceData.League.Factory leagueFactory,
                                         Models.ServerConfigModel serverConfigModel)
        {
            _balanceDataFactory = balanceDataFactory;
            _leagueFactory = leagueFactory;
            _serverConfigModel = serverConfigModel;
        }

        public Models.Leagues.LeaguesBalanceData LoadLeagueBalanceData()
        {
            // The cache is filled only when a leaderboard config exists. If it is missing, null is
            // returned and nothing is cached, so the next call tries again and picks up config
            // that arrives later.
            if (_leaguesBalanceData == null)
            {
                LeaderboardConfig leaderboardConfig = _serverConfigModel.ClientMetaConfig.LeaderboardConfig;

                if (leaderboardConfig != null)
                {
                    _leaguesBalanceData = _balanceDataFactory.Create();

                    // An empty Ranks list still caches an object with no leagues, and that empty
                    // object is returned on every later call.
                    foreach (var rankConfig in leaderboardConfig.Ranks)
                    {
                        Models.Leagues.LeaguesBalanceData.League league = _leagueFactory.Create();
                        league.Id = rankConfig.RankId.Value;
                        league.ScoresBarrier = rankConfig.PointsBarrier.Value;
                        _leaguesBalanceData.LeaguesData.Add(league);
                    }
                }
            }

            return _leaguesBalanceData;
        }
    }
}
