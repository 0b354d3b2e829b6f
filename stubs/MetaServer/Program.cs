// Stand-in meta server: a program of its own that speaks the game's meta protocol
// (protobuf over a websocket) from in-memory state, on this machine only.
using System;
using System.Threading;

namespace MetaServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8103;
            int gamePort = 5055;
            string minClientVersion = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--game-port")
                {
                    gamePort = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--min-client-version")
                {
                    minClientVersion = args[i + 1];
                }
            }

            using (var host = new MetaServerHost(port, gamePort, BalanceData.LoadDefault()))
            {
                host.State.MinClientVersion = minClientVersion;
                host.Start();
                Console.WriteLine("meta server: " + host.Endpoint + " (funnels: " + host.FunnelsUrl + ")");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                stop.Wait();
            }
            return 0;
        }
    }
}
