// Stand-in game server: one match, as the client's local mode sets it up (LocalMatchNetworkUpdater over
// MatchLoop, GameLogic and Net from src/Common/Match): the human player and the teams filled with bots. Its
// traffic goes through a PhotonMatchNetwork.
using System;
using System.Collections.Generic;
using System.IO;
using Aftermath.Client.GamePlay.LocalSimulation;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Packing;
using Aftermath.Common.Analytics;
using Aftermath.Common.ConfigParams;
using Aftermath.Common.ConfigParams.Map.Convert;
using Aftermath.Common.ConfigParams.Map.Packing.Json;
using Aftermath.Common.ConfigParams.Settings;
using Aftermath.Common.Logging;
using Aftermath.Common.Match;
using com.solvovel.aftermath.gameconfig.model.game.debug.transport;
using com.solvovel.aftermath.gameconfig.model.game.transport;
using Ionic.Zlib;
using Zenject;

namespace GameServerStandIn
{
    public sealed class MatchRoom
    {
        private const int HistorySize = 64;

        private readonly MatchLoop _loop;
        private readonly ITickable _updater;

        public MatchRoom(string gameId, string accountId, LocalSimulationConfig config, GameServerOptions options)
        {
            GameId = gameId;
            AccountId = accountId;
            MatchInfo = new MatchInfo
            {
                MapName = options.MapName ?? config.MatchInfo.MapName,
                TeamSize = options.TeamSize > 0 ? options.TeamSize : config.MatchInfo.TeamSize,
                ApplicationName = gameId
            };
            Network = new PhotonMatchNetwork();

            Log log = NullLog.Instance;
            IAnalytics analytics = new NullAnalytics();
            GameLogic = new GameLogic(new GameLog(log), HistorySize, analytics);
            var clientsManager = new ClientsManager(GameLogic, log);
            var net = new Net(Network, clientsManager, GameLogic, new DeflateStreamProvider(), log);
            _loop = new MatchLoop(GameLogic, net, clientsManager, analytics);

            var gameConfig = GameServerConfig.Parser.ParseFrom(Unzip(config.CommonConfig));
            var debugConfig = GameServerDebugConfig.Parser.ParseFrom(Unzip(config.DebugConfig));
            var appliers = new List<IDataUnpacker>
            {
                new MapNameConverter(MatchInfo.MapName),
                new RuleSettingsConvertor(gameConfig),
                new StatsConvertor(gameConfig),
                new JsonMapUnpacker(new MapConverter(), new LocalConfigJsonMapProvider(config)),
                new GameIdConverter(gameId),
                new MapSettingsConverter(gameConfig)
            };
            if (options.DurationSeconds > 0)
            {
                appliers.Add(new DataUnpacker(gs => gs.RuleBook.MatchConfig[1u].DurationSeconds = options.DurationSeconds));
            }

            _updater = new LocalMatchNetworkUpdater(_loop, appliers, GameLogic, new MatchAccount(accountId), config.PlayerModel,
                MatchInfo, debugConfig, true, config, gameConfig);
        }

        public string GameId { get; private set; }
        public string AccountId { get; private set; }
        public MatchInfo MatchInfo { get; private set; }
        public GameLogic GameLogic { get; private set; }
        public PhotonMatchNetwork Network { get; private set; }

        /// <summary>True some seconds after the match result, when the loop stops.</summary>
        public bool Finished
        {
            get { return _loop.Finished(); }
        }

        public void Tick()
        {
            _updater.Tick();
        }

        private static byte[] Unzip(byte[] data)
        {
            using (var input = new MemoryStream(data))
            using (var gzip = new GZipStream(input, CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                gzip.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
