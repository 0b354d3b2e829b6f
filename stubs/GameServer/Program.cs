// Stand-in game server (no registry serves one): runs the project's own match server loop
// (MatchLoop, GameLogic, Net from src/Common/Match) on 127.0.0.1 behind the Photon stand-in's UDP
// transport. The match is set up from the local simulation data (src/Resources/LocalSimulationConfig)
// the way the client's local mode sets it up: one human account, the teams filled with bots.
//   dotnet run --project stubs/GameServer -- --port N [--account ID] [--map NAME] [--team-size N]
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aftermath.Client.GamePlay.LocalSimulation;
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
using ExitGames.Client.Photon;
using Ionic.Zlib;
using Zenject;

namespace GameServer
{
    public static class Program
    {
        private const int HistorySize = 64;

        public static int Main(string[] args)
        {
            var port = 0;
            string accountId = null;
            string mapName = null;
            var teamSize = 0;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--account": accountId = args[i + 1]; break;
                    case "--map": mapName = args[i + 1]; break;
                    case "--team-size": teamSize = int.Parse(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine($"unknown option {args[i]}");
                        return 2;
                }
            }

            var config = UnityEngine.Resources.Load<LocalSimulationConfig>("LocalSimulationConfig");
            if (config == null)
            {
                Console.Error.WriteLine("LocalSimulationConfig resource not found");
                return 1;
            }

            var matchInfo = config.MatchInfo;
            if (mapName != null) matchInfo.MapName = mapName;
            if (teamSize > 0) matchInfo.TeamSize = teamSize;
            var account = new MatchAccount(accountId ?? config.PlayerModel.AccountId);

            using (var server = new PhotonServer(port))
            {
                var network = new PhotonMatchNetwork(server);
                var updater = CreateMatch(network, config, account, matchInfo);
                Console.WriteLine($"GameServer listening on 127.0.0.1:{server.Port} map {matchInfo.MapName} account {account.Get()}");
                Console.Out.Flush();

                var loop = updater.Loop;
                while (!loop.Finished())
                {
                    server.Service();
                    ((ITickable) updater.Updater).Tick();
                    Thread.Sleep(5);
                }
            }

            Console.WriteLine("GameServer: match finished");
            return 0;
        }

        private sealed class Match
        {
            public MatchLoop Loop;
            public LocalMatchNetworkUpdater Updater;
        }

        private static Match CreateMatch(IMatchNetwork network, LocalSimulationConfig config, MatchAccount account,
            Aftermath.Client.GamePlay.Models.MatchInfo matchInfo)
        {
            Log log = NullLog.Instance;
            var gameLog = new GameLog(log);
            IAnalytics analytics = new NullAnalytics();
            var gameLogic = new GameLogic(gameLog, HistorySize, analytics);
            var clientsManager = new ClientsManager(gameLogic, log);
            var net = new Net(network, clientsManager, gameLogic, new DeflateStreamProvider(), log);
            var loop = new MatchLoop(gameLogic, net, clientsManager, analytics);

            var gameConfig = GameServerConfig.Parser.ParseFrom(Unzip(config.CommonConfig));
            var debugConfig = GameServerDebugConfig.Parser.ParseFrom(Unzip(config.DebugConfig));
            var appliers = new List<IDataUnpacker>
            {
                new MapNameConverter(matchInfo.MapName),
                new RuleSettingsConvertor(gameConfig),
                new StatsConvertor(gameConfig),
                new JsonMapUnpacker(new MapConverter(), new LocalConfigJsonMapProvider(config)),
                new GameIdConverter(Guid.NewGuid().ToString("N")),
                new MapSettingsConverter(gameConfig)
            };

            var updater = new LocalMatchNetworkUpdater(loop, appliers, gameLogic, account, config.PlayerModel, matchInfo,
                debugConfig, true, config, gameConfig);
            return new Match {Loop = loop, Updater = updater};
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
