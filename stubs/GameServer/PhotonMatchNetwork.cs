// Stand-in game server (no registry serves one): carries one match's traffic (IMatchNetwork) over the
// Photon stand-in's UDP server; GameServerHost hands it the operations of the peers that joined this
// match. A client becomes a match connection once its first packet (Meta) names its account; the match
// server's welcome answers it.
using System.Collections.Generic;
using Aftermath.Common.Match;
using Aftermath.Common.Net;
using Aftermath.Common.Packer;
using ExitGames.Client.Photon;

namespace GameServerStandIn
{
    public sealed class PhotonMatchNetwork : IMatchNetwork
    {
        private const byte GameplayCode = 0;

        private readonly Dictionary<PhotonServerPeer, int> _addrByPeer = new Dictionary<PhotonServerPeer, int>();
        private readonly Dictionary<int, PhotonServerPeer> _peerByAddr = new Dictionary<int, PhotonServerPeer>();
        private readonly Queue<ClientConnectionInfo> _newConnections = new Queue<ClientConnectionInfo>();
        private readonly Queue<int> _lostConnections = new Queue<int>();
        private readonly Queue<KeyValuePair<int, byte[]>> _incoming = new Queue<KeyValuePair<int, byte[]>>();
        private readonly byte[] _sendBuffer = new byte[16 * 1024];
        private int _nextAddr = 1;

        public int ConnectionCount => _peerByAddr.Count;

        /// <summary>
        /// The account a client's Meta packet names, or null when the payload is no Meta packet.
        /// </summary>
        public static string AuthAccount(byte operationCode, byte[] payload)
        {
            if (operationCode != GameplayCode || payload == null || payload.Length == 0 ||
                ((ClientPacketContent) payload[0] & ClientPacketContent.Auth) == 0)
                return null;

            var unpacker = new BitUnpacker();
            unpacker.Reset(payload, 0, payload.Length);
            unpacker.UnpackByte(8);
            return unpacker.UnpackString();
        }

        public void OnOperation(PhotonServerPeer peer, byte operationCode, byte[] payload)
        {
            if (operationCode != GameplayCode || payload == null || payload.Length == 0)
                return;

            var content = (ClientPacketContent) payload[0];
            if ((content & ClientPacketContent.Auth) != 0 && !_addrByPeer.ContainsKey(peer))
            {
                var accountId = AuthAccount(operationCode, payload);
                var addr = _nextAddr++;
                _addrByPeer.Add(peer, addr);
                _peerByAddr.Add(addr, peer);
                _newConnections.Enqueue(new ClientConnectionInfo
                {
                    Addr = addr,
                    AccountId = accountId,
                    Ip = peer.EndPoint.Address
                });
                return;
            }

            if (_addrByPeer.TryGetValue(peer, out var from))
            {
                _incoming.Enqueue(new KeyValuePair<int, byte[]>(from, payload));
            }
        }

        public bool Has(PhotonServerPeer peer)
        {
            return _addrByPeer.ContainsKey(peer);
        }

        public void OnPeerDisconnected(PhotonServerPeer peer)
        {
            if (!_addrByPeer.TryGetValue(peer, out var addr))
                return;

            _addrByPeer.Remove(peer);
            _peerByAddr.Remove(addr);
            _lostConnections.Enqueue(addr);
        }

        ClientConnectionInfo IMatchNetwork.GetNewConnection()
        {
            return _newConnections.Count > 0 ? _newConnections.Dequeue() : null;
        }

        int IMatchNetwork.GetLostConnection()
        {
            return _lostConnections.Count > 0 ? _lostConnections.Dequeue() : 0;
        }

        int IMatchNetwork.Recv(out byte[] buf, out int offset, out int len)
        {
            offset = 0;
            if (_incoming.Count == 0)
            {
                buf = null;
                len = 0;
                return 0;
            }

            var item = _incoming.Dequeue();
            buf = item.Value;
            len = item.Value.Length;
            return item.Key;
        }

        void IMatchNetwork.ReleaseRecv()
        {
        }

        void IMatchNetwork.PrepareToSend(out byte[] buf, out int offset, out int len)
        {
            buf = _sendBuffer;
            offset = 0;
            len = _sendBuffer.Length;
        }

        void IMatchNetwork.SendPrepared(int addr, int len)
        {
            if (!_peerByAddr.TryGetValue(addr, out var peer))
                return;

            var payload = new byte[len];
            System.Buffer.BlockCopy(_sendBuffer, 0, payload, 0, len);
            peer.SendEvent(GameplayCode, payload);
        }

        /// <summary>Ends every connection of the match (when it is over).</summary>
        public void DisconnectAll()
        {
            foreach (var peer in new List<PhotonServerPeer>(_addrByPeer.Keys))
            {
                peer.Disconnect();
            }
            _addrByPeer.Clear();
            _peerByAddr.Clear();
        }

        void IMatchNetwork.Disconnect(int addr)
        {
            if (!_peerByAddr.TryGetValue(addr, out var peer))
                return;

            _peerByAddr.Remove(addr);
            _addrByPeer.Remove(peer);
            peer.Disconnect();
        }
    }
}
