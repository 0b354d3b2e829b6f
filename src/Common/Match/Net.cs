/*
 * Runs the match server's network side each tick: it admits and drops connections, parses client
 * packets into per-client input and acknowledgement state, and sends each client either the
 * compressed static data or a world snapshot. CompressStaticData has to run before any client is
 * welcomed, because SendWelcome reads the arrays it fills. A client gets Welcome and StaticData
 * packets while Waiting, becomes Playing once it reports its presentation ready, and from then on
 * gets one ServerCommand per tick. That command is delta-encoded against an earlier snapshot when
 * that snapshot is still in the client's 64-slot history. One BitPacker and one BitUnpacker are
 * shared by every packet, so these methods must not run concurrently.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using Aftermath.Common.Logging;
using Aftermath.Common.Net;
using Aftermath.Common.Packer;
using Aftermath.Common.WorldState;
using Volatile;

namespace Aftermath.Common.Match
{
    public class Net
    {
        private readonly ClientsManager _clientsManager;
        private readonly GameLogic _gameLogic;
        private readonly IDeflateStreamProvider _deflateStreamProvider;
        private readonly Log _log;
        private readonly IMatchNetwork _network;
        /// <summary>
        /// Milliseconds since construction; only used to space out welcome resends.
        /// </summary>
        private readonly Stopwatch _timer = new Stopwatch();
        /// <summary>
        /// Shared by every packing call here and reset onto each target buffer before use.
        /// </summary>
        private readonly BitPacker _bitPacker = new BitPacker();
        private readonly BitUnpacker _unpacker = new BitUnpacker();
        private readonly Personaliser _personaliser = new Personaliser();
        private readonly WorldState.TableSet.Packer _worldPacker = new WorldState.TableSet.Packer();
        /// <summary>
        /// Per-client scratch value read by SendOutgoingTraffic right after sending: -1 when no
        /// game state was sent, 0 for a full state, otherwise the time the delta was built against.
        /// </summary>
        private int _baseDeltaStateTime;
        /// <summary>
        /// Deflated payloads filled once by CompressStaticData and reused for every welcome.
        /// </summary>
        private byte[] _packedStringIntMap;
        private byte[] _packedRuleBook;

        /// <summary>
        /// Global switches: the first forces full states every tick, the second turns off the
        /// previous-tick base used on even ticks in SendGamePlay.
        /// </summary>
        public static bool DisableDelta = false;
        public static bool DisableOpportunisticDelta = false;

        public Net(IMatchNetwork network, ClientsManager clientsManager, GameLogic gameLogic,
            IDeflateStreamProvider deflateStreamProvider, Log log)
        {
            _network = network;
            _clientsManager = clientsManager;
            _gameLogic = gameLogic;
            _deflateStreamProvider = deflateStreamProvider;
            _log = log;
            _timer.Start();
        }

        /// <summary>
        /// Packs and deflates the string map and the rule book once; the rule book packer is given
        /// the same string map.
        /// </summary>
        public void CompressStaticData()
        {
            _packedStringIntMap = CompressPacker(_gameLogic.StringIntMap.Pack);
            _packedRuleBook = CompressPacker(p =>
            {
                var packer = new RuleBook.TableSet.Packer();
                packer.Pack(_gameLogic.GameState.RuleBook, p, _gameLogic.StringIntMap);
            });
        }

        /// <summary>
        /// Runs the packing step into a fresh 32768-byte scratch array, then deflates only the
        /// ByteCount bytes written and returns the compressed bytes, so packed output must fit in
        /// that array.
        /// </summary>
        private byte[] CompressPacker(Action<BitPacker> pack)
        {
            var rawBlock = new byte[32768];
            _bitPacker.Reset(rawBlock, 0, rawBlock.Length);
            pack.Invoke(_bitPacker);
            
            using (var stream = new MemoryStream())
            {
                using (var defStr = _deflateStreamProvider.Get(stream, CompressionMode.Compress, true))
                {
                    defStr.Write(rawBlock, 0, _bitPacker.ByteCount);
                    defStr.Flush();
                    // Closing here, before ToArray below, writes the final compressed bytes into
                    // the memory stream.
                    defStr.Close();
                }
                var result = stream.ToArray();
                return result;
            }
        }

        /// <summary>
        /// Drains every pending connection; if the account's client id is already connected, the
        /// old connection is disconnected and dropped first, so a reconnect replaces it rather than
        /// adding a second client.
        /// </summary>
        public void AcceptNewConnections()
        {
            ClientConnectionInfo connInfo;
            while ((connInfo = _network.GetNewConnection()) != null)
            {
                var id = _gameLogic.FindClient(connInfo.AccountId);
                Client client;
                if (_clientsManager.Clients.TryGetValue(id, out client))
                {
                    _network.Disconnect(client.Addr);
                    _clientsManager.DropClient(client.Addr);
                }
                _clientsManager.AcceptNewClient(id, connInfo);
            }
        }

        public void DropLostConnections()
        {
            int addr;
            // The network reports 0 once no lost connections remain.
            while ((addr = _network.GetLostConnection()) != 0)
            {
                _clientsManager.DropClient(addr);
            }
        }

        /// <summary>
        /// Reads every queued packet; each received buffer is handed back with ReleaseRecv exactly
        /// once, whether the sender is unknown, the packet is handled or parsing throws.
        /// </summary>
        public void HandleIncomingTraffic()
        {
            int addr;
            byte[] buf;
            int pos, size;

            // Recv returns an address above 0 while packets remain.
            while ((addr = _network.Recv(out buf, out pos, out size)) > 0)
            {
                var client = _clientsManager.FindClientByAddr(addr);
                if (client == null)
                {
                    _network.ReleaseRecv();
                    continue;
                }

                client.Stats.AddReceivedBytes(_gameLogic.GameState.Time, size);

                // The payload starts at pos inside buf and spans size bytes.
                _unpacker.Reset(buf, pos, size);
                // Any exception while parsing, such as the unpacker's OverflowException on a short
                // packet, ends work on this packet; values already stored on the client keep their
                // effect.
                try
                {
                    // The first byte is a set of content flags; later fields are present only when
                    // their flag is set.
                    var content = (ClientPacketContent) _unpacker.UnpackByte(8);
                    // There is no else between these checks, so the packet that moves a client to
                    // Playing can already carry input.
                    if (client.State == Client.ConnectionState.Waiting)
                    {
                        if ((content & ClientPacketContent.HasPresentationReady) != 0)
                            client.State = Client.ConnectionState.Playing;
                    }
                    if (client.State == Client.ConnectionState.Playing)
                    {
                        if ((content & ClientPacketContent.HasInput) != 0)
                        {
                            var confirmedState = (int)_unpacker.UnpackUInt32();
                            // The 32-bit value is read as int, so anything above int.MaxValue
                            // turns negative and is ignored, as is a state newer than now; e.g. at
                            // time 500 a confirmation of 480 is stored, one of 520 is not.
                            if (confirmedState >= 0 && confirmedState <= _gameLogic.GameState.Time)
                                client.LastConfirmedState = confirmedState;
                            Input.Sample.Unpack(client.Input, out var inputTime, _unpacker);
                            // Max keeps the latest input time from moving back when packets arrive
                            // out of order.
                            client.LastReceivedInputTime = Math.Max(client.LastReceivedInputTime, inputTime);
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    _network.ReleaseRecv();
                }
            }
        }

        /// <summary>
        /// Sends at most one round of packets per client for the current tick and keeps a rolling
        /// sum of the bytes sent in the last three ticks for the traffic limit.
        /// </summary>
        public void SendOutgoingTraffic()
        {
            var time = _gameLogic.GameState.Time;
            var tick = _timer.ElapsedMilliseconds;
            foreach (var client in _clientsManager.Clients.Values)
            {
                _baseDeltaStateTime = -1;
                var packetSize = 0;
                if (client.State == Client.ConnectionState.Waiting)
                {
                    // Waiting clients get the welcome pair again every 400 ms until they report
                    // ready.
                    if (tick - client.Traffic.LastSentTime > 400)
                        packetSize += SendWelcome(client);
                }
                else if (client.State == Client.ConnectionState.Playing)
                {
                    // A Playing client skips this tick once its last three ticks reach its limit;
                    // the skipped tick records 0, so sending resumes as older sizes drop out of
                    // the window.
                    if (client.Traffic.SentPacketsSizeSum < client.Traffic.TrafficLimit)
                        packetSize += SendGamePlay(client);
                }

                if (packetSize > 0)
                {
                    client.Traffic.LastSentTime = tick;
                }

                // Ring update: sizes [100, 200, 300] at index 0 with sum 600 and a new packet of
                // 50 give sum 600 + 50 - 100 = 550, sizes [50, 200, 300] and index 1.
                client.Traffic.SentPacketsSizeSum += packetSize - client.Traffic.SentPacketsSize[client.Traffic.SentPacketIndex];
                client.Traffic.SentPacketsSize[client.Traffic.SentPacketIndex] = packetSize;
                client.Traffic.SentPacketIndex = (client.Traffic.SentPacketIndex + 1) % 3;
                client.Stats.AddSentBytes(time, packetSize, _baseDeltaStateTime);
            }
        }

        /// <summary>
        /// Sends two packets, Welcome with the compressed string map and StaticData with the
        /// compressed rule book, each in its own prepared buffer, and returns their combined byte
        /// count.
        /// </summary>
        private int SendWelcome(Client client)
        {
            var bytesSent = 0;
            byte[] buf;
            int pos, size;
            _network.PrepareToSend(out buf, out pos, out size);
            _bitPacker.Reset(buf, pos, size);
            _bitPacker.PackByte((byte) MatchPacketId.Welcome);
            _bitPacker.PackBlock(_packedStringIntMap, 0, _packedStringIntMap.Length);
            _network.SendPrepared(client.Addr, _bitPacker.ByteCount);
            bytesSent += _bitPacker.ByteCount;

            _network.PrepareToSend(out buf, out pos, out size);
            _bitPacker.Reset(buf, pos, size);
            _bitPacker.PackByte((byte) MatchPacketId.StaticData);
            _bitPacker.PackBlock(_packedRuleBook, 0, _packedRuleBook.Length);
            _network.SendPrepared(client.Addr, _bitPacker.ByteCount);
            bytesSent += _bitPacker.ByteCount;

            return bytesSent;
        }

        /// <summary>
        /// Builds and sends one ServerCommand: id, newest client input time seen, current time, a
        /// base marker byte and the world state, either in full or as a diff against an older
        /// snapshot.
        /// </summary>
        private int SendGamePlay(Client client)
        {
            var time = _gameLogic.GameState.Time;
            byte[] buf;
            int ofs, size;
            _network.PrepareToSend(out buf, out ofs, out size);
            _bitPacker.Reset(buf, ofs, size);
            _bitPacker.PackByte((byte)MatchPacketId.ServerCommand);
            _bitPacker.PackUInt32((uint) client.LastReceivedInputTime);
            _bitPacker.PackUInt32((uint) time);
            // WorldHistory is a 64-slot ring keyed by time % 64; this tick's slot is overwritten
            // with a copy of the world personalised for this client, so later diffs start from
            // exactly what the client was sent.
            var currentState = client.WorldHistory[time % 64];
            currentState.Time = time;
            currentState.WorldState.Copy(_gameLogic.GameState.WorldState);
            _personaliser.Personalise(client.Id, time, currentState.WorldState);

            var deltaBaseState = client.LastConfirmedState;
            // On an even tick whose previous tick was recorded as a normal send, diff against that
            // previous tick instead; e.g. time 9 is recorded, so time 10 uses base 9, and time 11
            // returns to LastConfirmedState and records 11.
            if (currentState.Time % 2 == 0 &&
                client.Traffic.LastNonOpportunisticStateSent == currentState.Time - 1 &&
                !DisableOpportunisticDelta)
            {
                deltaBaseState = currentState.Time - 1;
            }
            else
            {
                client.Traffic.LastNonOpportunisticStateSent = currentState.Time;
            }

            var prevState = client.WorldHistory[deltaBaseState % 64];
            // A full state is sent when the base slot holds another time (overwritten or never
            // stored), the gap exceeds 100, the base time is 0, or delta is turned off.
            if (prevState.Time != deltaBaseState ||
                currentState.Time - prevState.Time > 100 ||
                prevState.Time == 0 ||
                DisableDelta)
            {
                // Marker 0 tells the receiver a full state follows.
                _bitPacker.PackByte(0);
                _worldPacker.Pack(
                    currentState.WorldState, 
                    _bitPacker, 
                    ref client.Stats.StateBits[time % ServerStats.HistorySize]);
                _baseDeltaStateTime = 0;
                // Recording this tick lets the next even tick diff against it.
                client.Traffic.LastNonOpportunisticStateSent = currentState.Time;
            }
            else
            {
                // The marker is the tick gap to the base; the checks above keep it at most 100, so
                // it fits a byte.
                _bitPacker.PackByte((byte) (currentState.Time - prevState.Time));
                _worldPacker.PackDiff(
                    prevState.WorldState, 
                    currentState.WorldState, 
                    _bitPacker, 
                    ref client.Stats.StateBits[time % ServerStats.HistorySize]);
                _baseDeltaStateTime = prevState.Time;
            }

            _network.SendPrepared(client.Addr, _bitPacker.ByteCount);
            return _bitPacker.ByteCount;
        }
    }
}
