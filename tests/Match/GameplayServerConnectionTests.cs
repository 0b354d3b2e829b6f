/*
 * Tests GameplayServerConnection against an in-process PhotonServer created with port 0 and
 * reached through its Port. xUnit constructs a new instance, and so a new server and connection,
 * for each test and disposes it afterwards. Pump services the server, then the client's incoming
 * and outgoing traffic, every 2 ms until the condition holds or 5 s pass.
 */
using System;
using System.Diagnostics;
using Aftermath.Client.Analytics;
using Aftermath.Client.Debug;
using Aftermath.Client.Services.Network.Gameplay;
using ExitGames.Client.Photon;
using Xunit;
using Zenject;

namespace Tests.Match
{
    /// <summary>
    /// The client's gameplay connection against a game server on 127.0.0.1 (the Photon stand-in's
    /// server side, on a free port).
    /// </summary>
    public class GameplayServerConnectionTests : IDisposable
    {
        private sealed class ListenerFactory : IFactory<PhotonPeerListener>
        {
            public PhotonPeerListener Create()
            {
                return new PhotonPeerListener();
            }
        }

        private readonly PhotonServer _server = new PhotonServer(0);
        private readonly IGameplayConnection _connection =
            new GameplayServerConnection(new ListenerFactory(), new GameplayTechnicalStatisticsCollector(new FpsCounter(0.1f)));

        private PhotonServerPeer _peer;
        private int _connects;
        private int _disconnects;

        public GameplayServerConnectionTests()
        {
            // Keeps the server-side peer so the tests can send to the client or drop it.
            _server.PeerConnected += peer => _peer = peer;
            _connection.OnConnect += () => _connects++;
            _connection.OnDisconnect += () => _disconnects++;
        }

        public void Dispose()
        {
            _connection.Dispose();
            _server.Dispose();
        }

        private void Pump(Func<bool> until)
        {
            var clock = Stopwatch.StartNew();
            while (!until() && clock.ElapsedMilliseconds < 5000)
            {
                _server.Service();
                _connection.HandleIncomingTraffic();
                _connection.SendOutgoingTraffic();
                System.Threading.Thread.Sleep(2);
            }
            // Checks again after the loop, so a timeout fails here with "timed out" rather than in
            // a later assertion.
            Assert.True(until(), "timed out");
        }

        [Fact]
        public void ConnectsAndCarriesPacketsBothWays()
        {
            byte[] received = null;
            byte[] answered = null;
            _server.OperationReceived += (peer, code, payload) => received = payload;
            _connection.OnEvent += data => answered = data;

            _connection.Connect("127.0.0.1:" + _server.Port, "match");
            // Waits for both sides, the client's OnConnect and the server's PeerConnected, because
            // _peer is used below.
            Pump(() => _connects == 1 && _peer != null);
            Assert.True(_connection.IsOpen);

            _connection.Send(new byte[] {1, 2, 3});
            Pump(() => received != null);
            Assert.Equal(new byte[] {1, 2, 3}, received);

            // Server-to-client data travels as an event, and the test expects OnEvent to receive
            // the bytes unchanged.
            _peer.SendEvent(0, new byte[] {9, 8});
            Pump(() => answered != null);
            Assert.Equal(new byte[] {9, 8}, answered);
        }

        [Fact]
        public void ServerDroppingThePlayerClosesTheConnectionOnce()
        {
            _connection.Connect("127.0.0.1:" + _server.Port, "match");
            Pump(() => _connects == 1 && _peer != null);

            // The drop starts on the server side, so the client learns of it only through its
            // incoming traffic during Pump.
            _peer.Disconnect();
            Pump(() => _disconnects > 0);

            Assert.False(_connection.IsOpen);
            // The peer is gone, so a later Disconnect from the game (e.g. leaving) is not reported again.
            _connection.Disconnect();
            Assert.Equal(1, _disconnects);
        }
    }
}
