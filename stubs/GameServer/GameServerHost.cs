// Stand-in game server: listens on 127.0.0.1 (the Photon stand-in's UDP server) and runs a match for each
// game a client joins (the application name it connects with, the game id the meta server handed out), on
// a thread of its own. A match is set up when its first player's Meta packet arrives, with that player in
// the human slot (or the --account one) and bots in the others; it ends some seconds after its result, and
// its game id is not played again.
using System;
using System.Collections.Generic;
using System.Threading;
using Aftermath.Client.GamePlay.LocalSimulation;
using ExitGames.Client.Photon;

namespace GameServerStandIn
{
    public sealed class GameServerHost : IDisposable
    {
        private readonly PhotonServer _server;
        private readonly LocalSimulationConfig _config;
        private readonly GameServerOptions _options;
        private readonly Dictionary<string, MatchRoom> _rooms = new Dictionary<string, MatchRoom>();
        private readonly HashSet<string> _finished = new HashSet<string>();
        private Thread _thread;
        private volatile bool _stopping;
        private int _matchesFinished;

        public GameServerHost(int port, GameServerOptions options)
        {
            _config = UnityEngine.Resources.Load<LocalSimulationConfig>("LocalSimulationConfig");
            if (_config == null)
            {
                throw new InvalidOperationException("LocalSimulationConfig resource not found");
            }
            _options = options ?? new GameServerOptions();
            _server = new PhotonServer(port);
            _server.OperationReceived += OnOperation;
            _server.PeerDisconnected += OnPeerDisconnected;
        }

        public int Port
        {
            get { return _server.Port; }
        }

        public string Address
        {
            get { return "127.0.0.1:" + Port; }
        }

        /// <summary>Called on the server's thread when a match is set up.</summary>
        public event Action<MatchRoom> MatchStarted;

        public int MatchesFinished
        {
            get { return _matchesFinished; }
        }

        public void Start()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "GameServer" };
            _thread.Start();
        }

        private void Run()
        {

            var finished = new List<string>();
            while (!_stopping)
            {
                _server.Service();
                foreach (var room in _rooms.Values)
                {
                    room.Tick();
                    if (room.Finished)
                    {
                        finished.Add(room.GameId);
                    }
                }
                foreach (var gameId in finished)
                {
                    var room = _rooms[gameId];
                    _rooms.Remove(gameId);
                    _finished.Add(gameId);
                    room.Network.DisconnectAll();
                    Interlocked.Increment(ref _matchesFinished);
                    Console.WriteLine("GameServer: match " + gameId + " finished");
                }
                finished.Clear();
                Thread.Sleep(5);
            }
        }

        private void OnOperation(PhotonServerPeer peer, byte operationCode, byte[] payload)
        {
            var gameId = peer.ApplicationName ?? string.Empty;
            MatchRoom room;
            if (_finished.Contains(gameId))
            {
                // The game is over: a late (re)connect is turned away.
                peer.Disconnect(StatusCode.DisconnectByServerLogic);
                return;
            }
            if (!_rooms.TryGetValue(gameId, out room))
            {
                var accountId = PhotonMatchNetwork.AuthAccount(operationCode, payload);
                if (accountId == null)
                {
                    return;
                }
                room = new MatchRoom(gameId, _options.AccountId ?? accountId, _config, _options);
                _rooms.Add(gameId, room);
                Console.WriteLine("GameServer: match " + gameId + " on " + room.MatchInfo.MapName + " for account " +
                                  room.AccountId + ", teams of " + room.MatchInfo.TeamSize);
                if (MatchStarted != null)
                {
                    MatchStarted(room);
                }
            }
            room.Network.OnOperation(peer, operationCode, payload);
        }

        private void OnPeerDisconnected(PhotonServerPeer peer)
        {
            foreach (var room in _rooms.Values)
            {
                if (room.Network.Has(peer))
                {
                    room.Network.OnPeerDisconnected(peer);
                }
            }
        }

        public void Dispose()
        {
            _stopping = true;
            if (_thread != null)
            {
                _thread.Join();
            }
            _server.Dispose();
        }
    }
}
