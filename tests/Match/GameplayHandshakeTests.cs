/*
 * Runs a real client gameplay connection and GameplayConnectService against an in-process
 * PhotonServer. The server answers the client's Auth packet with a combined Meta and string-map
 * packet followed by a rule book packet, and answers its Ready packet with a bare gameplay packet.
 * Packet builds each server packet as an 8-bit content byte, followed, when a block writer is
 * given, by the deflated bytes that writer packed. The test loop pumps the server, incoming
 * traffic, the stepped coroutines and outgoing traffic, in that order, until OnConnect fires or 5
 * s pass. It then checks the order of what the server heard and what the service kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Aftermath.Client.Analytics;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Debug;
using Aftermath.Client.GamePlay.Packing;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.Common.Net;
using Aftermath.Common.Packer;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;
using Zenject;
using RuleBookTableSet = Aftermath.Common.RuleBook.TableSet;

namespace Tests.Match
{
    /// <summary>
    /// Joining a match on a game server at 127.0.0.1: the client names its account (Meta), takes the
    /// string book and the rules, acknowledges the rules and counts as connected at the first
    /// gameplay packet. The server side here answers the way the match server's welcome does.
    /// </summary>
    public class GameplayHandshakeTests
    {
        /// <summary>
        /// Gives the connection a new PhotonPeerListener on each Create call, as its constructor's
        /// factory.
        /// </summary>
        private sealed class ListenerFactory : IFactory<PhotonPeerListener>
        {
            public PhotonPeerListener Create() => new PhotonPeerListener();
        }

        /// <summary>Runs each started coroutine one step per Step(); a wait counts as one step.</summary>
        private sealed class SteppedCoroutines : IAsyncProcessor
        {
            private readonly List<IEnumerator> _running = new List<IEnumerator>();
            /// <summary>
            /// Returns null instead of a Coroutine, so StopCoroutine(Coroutine) has nothing to
            /// match and does nothing. A routine leaves the list only by finishing, through
            /// StopCoroutine(IEnumerator) or through StopAllCoroutines.
            /// </summary>
            public Coroutine StartCoroutine(IEnumerator routine) { _running.Add(routine); return null; }
            public void StopCoroutine(IEnumerator routine) => _running.Remove(routine);
            public void StopCoroutine(Coroutine routine) { }
            public void StopAllCoroutines() => _running.Clear();

            /// <summary>
            /// Iterates over a snapshot, so routines started during a step don't run until the next
            /// one. The Contains check skips a routine that an earlier one stopped in the same
            /// step, and a routine whose MoveNext returns false is dropped.
            /// </summary>
            public void Step()
            {
                foreach (var routine in _running.ToArray())
                {
                    if (_running.Contains(routine) && !routine.MoveNext()) _running.Remove(routine);
                }
            }
        }

        /// <summary>
        /// Ignores every funnel step, so the service's analytics calls have no effect here.
        /// </summary>
        private sealed class NoFunnel : IMatchMakerFunnelCollector
        {
            public void StartMatchMaking() { }
            public void LeaveMatchMaking() { }
            public void ReceivedGameInfo() { }
            public void MapLoaded() { }
            public void ConnectedToGameServer() { }
            public void ReceivedMeta() { }
            public void ReceivedBook() { }
            public void ReceivedRules() { }
            public void ReceivedFirstState() { }
        }

        private sealed class Account : IAccountIdService
        {
            /// <summary>
            /// Always "player-1", the name the server handler expects the Auth packet to carry.
            /// </summary>
            public string Get() => "player-1";
            public void Set(string accountId, bool persistent) { }
            public void SetPrefferedAccounts(IEnumerable<string> accountIds) { }
            public IEnumerable<string> GetPrefferedAccounts() => new string[0];
        }

        /// <summary>
        /// With a null block the packet is the content byte alone. Otherwise the writer packs into
        /// a 4096-byte buffer, only packer.ByteCount bytes of it are deflated, and the compressed
        /// bytes follow the content byte through PackBlock.
        /// </summary>
        private static byte[] Packet(ServerPacketContent content, Action<BitPacker> block)
        {
            var blockBytes = new byte[0];
            if (block != null)
            {
                var raw = new byte[4096];
                var packer = new BitPacker();
                packer.Reset(raw, 0, raw.Length);
                block(packer);
                using (var ms = new MemoryStream())
                {
                    // The inner using closes the compressing stream before ms.ToArray runs, so
                    // anything it holds back until disposal is already in ms.
                    using (var deflate = new DeflateStreamProvider().Get(ms, System.IO.Compression.CompressionMode.Compress, true))
                    {
                        deflate.Write(raw, 0, packer.ByteCount);
                    }
                    blockBytes = ms.ToArray();
                }
            }

            var buffer = new byte[8192];
            var outer = new BitPacker();
            outer.Reset(buffer, 0, buffer.Length);
            outer.PackByte((byte) content, 8);
            if (block != null) outer.PackBlock(blockBytes, 0, blockBytes.Length);
            // Copies only ByteCount bytes, so the result is as long as the packed data and not the
            // whole 8192-byte buffer.
            var result = new byte[outer.ByteCount];
            Buffer.BlockCopy(buffer, 0, result, 0, result.Length);
            return result;
        }

        [Fact]
        public void JoinsAfterMetaBookRulesAndFirstGameplayPacket()
        {
            var book = new StringIntMap();
            book.AddString("pistol");
            // Meta and StringIntMap are combined as flags in one content byte, and the block is
            // the string book as book.Pack writes it.
            var welcome = Packet(ServerPacketContent.Meta | ServerPacketContent.StringIntMap, book.Pack);
            // The rule book is packed against the same book, so its strings refer to the ids the
            // welcome delivered.
            var rules = Packet(ServerPacketContent.RuleBook, p =>
                new RuleBookTableSet.Packer().Pack(new RuleBookTableSet(new RuleBookTableSet.Pools()), p, book));
            // With no block, this packet is a single content byte, which is enough for the test to
            // expect the service to count as connected.
            var gameplay = Packet(ServerPacketContent.GamePlay, null);

            using (var server = new PhotonServer(0))
            {
                var heard = new List<string>();
                // Auth is answered with the welcome and then the rules, in that order, and Ready
                // with the gameplay packet; other contents get no reply. The content is the first
                // byte, so the unpacker skips 8 bits before reading the account name.
                server.OperationReceived += (peer, code, payload) =>
                {
                    var content = (ClientPacketContent) payload[0];
                    if (content == ClientPacketContent.Auth)
                    {
                        var unpacker = new BitUnpacker();
                        unpacker.Reset(payload, 0, payload.Length);
                        unpacker.UnpackByte(8);
                        heard.Add("meta " + unpacker.UnpackString());
                        peer.SendEvent(0, welcome);
                        peer.SendEvent(0, rules);
                    }
                    else if (content == ClientPacketContent.Ready)
                    {
                        heard.Add("rules ack");
                        peer.SendEvent(0, gameplay);
                    }
                };

                IGameplayConnection connection = new GameplayServerConnection(new ListenerFactory(),
                    new GameplayTechnicalStatisticsCollector(new FpsCounter(0.1f)));
                var coroutines = new SteppedCoroutines();
                var ruleBook = new RuleBookService();
                var service = new GameplayConnectService(connection, coroutines, new Account(), ruleBook,
                    new DeflateStreamProvider(), 10f, new NoFunnel());
                var connects = 0;
                service.OnConnect += () => connects++;

                service.Connect("127.0.0.1:" + server.Port, "match");
                var clock = Stopwatch.StartNew();
                // Each pass services the server, lets the connection read what arrived, steps the
                // service's coroutines, then sends what they queued. The 5 s cap ends a stalled
                // handshake.
                while (connects == 0 && clock.ElapsedMilliseconds < 5000)
                {
                    server.Service();
                    connection.HandleIncomingTraffic();
                    coroutines.Step();
                    connection.SendOutgoingTraffic();
                    System.Threading.Thread.Sleep(2);
                }

                // The loop stops as soon as connects is nonzero, so 1 means OnConnect fired once
                // within that last pass.
                Assert.Equal(1, connects);
                Assert.True(service.IsConnected);
                Assert.Equal("meta player-1", heard[0]);
                Assert.Contains("rules ack", heard);
                // An index above zero puts the rules acknowledgement after the meta entry, so
                // Ready came only after Auth had been answered.
                Assert.True(heard.IndexOf("rules ack") > 0);
                Assert.NotNull(ruleBook.Get());
                // The service's map must give "pistol" the same id the packing book did, which
                // shows it unpacked the welcome's block.
                Assert.Equal(book["pistol"], service.StringIntMap["pistol"]);
                // Disposed inside the using, so the connection closes before the server is
                // disposed.
                connection.Dispose();
            }
        }
    }
}
