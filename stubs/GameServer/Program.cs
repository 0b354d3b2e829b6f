// Stand-in game server (no registry serves one): runs the project's own match server loop
// (MatchLoop, GameLogic, Net from src/Common/Match) on 127.0.0.1 behind the Photon stand-in's UDP
// transport, one match for each game a client joins (see GameServerHost). A match is set up from the
// local simulation data (src/Resources/LocalSimulationConfig) the way the client's local mode sets it up:
// the human player, the teams filled with bots. It serves until stopped.
//   dotnet run --project stubs/GameServer -- --port N [--account ID] [--map NAME] [--team-size N] [--duration S]
using System;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = 5055;
            var options = new GameServerOptions();
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--account": options.AccountId = args[i + 1]; break;
                    case "--map": options.MapName = args[i + 1]; break;
                    case "--team-size": options.TeamSize = int.Parse(args[i + 1]); break;
                    case "--duration": options.DurationSeconds = int.Parse(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine($"unknown option {args[i]}");
                        return 2;
                }
            }

            using (var host = new GameServerHost(port, options))
            using (var stop = new ManualResetEventSlim())
            {
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                host.Start();
                Console.WriteLine($"GameServer listening on {host.Address}");
                Console.Out.Flush();
                stop.Wait();
            }

            return 0;
        }
    }
}
