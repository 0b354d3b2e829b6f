// Server side of the Photon stand-in (no part of the Photon client library): a UDP listener that
// a stand-in game server on this machine uses to accept PhotonPeer clients, receive their
// operation payloads and push events back. Handlers run on the thread that calls Service().
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public sealed class PhotonServer : IDisposable
    {
        private readonly UdpClient _socket;
        private readonly Thread _receiver;
        private readonly ConcurrentQueue<KeyValuePair<IPEndPoint, byte[]>> _incoming =
            new ConcurrentQueue<KeyValuePair<IPEndPoint, byte[]>>();
        private readonly Dictionary<IPEndPoint, PhotonServerPeer> _peers = new Dictionary<IPEndPoint, PhotonServerPeer>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private volatile bool _disposed;

        /// <summary>
        /// Listens on the given UDP port of the loopback address; port 0 picks a free one (see Port).
        /// </summary>
        public PhotonServer(int port = 0) : this(new IPEndPoint(IPAddress.Loopback, port))
        {
        }

        public PhotonServer(IPEndPoint localEndPoint)
        {
            _socket = new UdpClient(localEndPoint);
            Port = ((IPEndPoint) _socket.Client.LocalEndPoint).Port;
            _receiver = new Thread(Receive) { IsBackground = true, Name = "PhotonServer receive" };
            _receiver.Start();
        }

        public int Port { get; private set; }

        /// <summary>
        /// Milliseconds of silence after which a client is dropped (clients ping every second).
        /// </summary>
        public int PeerTimeout = 10000;

        public event Action<PhotonServerPeer> PeerConnected;
        public event Action<PhotonServerPeer, byte, byte[]> OperationReceived;
        public event Action<PhotonServerPeer> PeerDisconnected;

        public IEnumerable<PhotonServerPeer> Peers
        {
            get { return _peers.Values; }
        }

        /// <summary>
        /// Handles everything received since the last call and drops clients that went silent.
        /// </summary>
        public void Service()
        {
            KeyValuePair<IPEndPoint, byte[]> item;
            while (_incoming.TryDequeue(out item))
            {
                Handle(item.Key, item.Value);
            }

            var now = _clock.ElapsedMilliseconds;
            var silent = new List<PhotonServerPeer>();
            foreach (var peer in _peers.Values)
            {
                if (now - peer.LastReceivedMs > PeerTimeout)
                {
                    silent.Add(peer);
                }
            }
            foreach (var peer in silent)
            {
                Drop(peer);
            }
        }

        private void Handle(IPEndPoint from, byte[] datagram)
        {
            PhotonServerPeer peer;
            _peers.TryGetValue(from, out peer);
            if (peer != null)
            {
                peer.LastReceivedMs = _clock.ElapsedMilliseconds;
            }

            switch (datagram[0])
            {
                case PhotonWire.Connect:
                    if (peer == null)
                    {
                        peer = new PhotonServerPeer(this, from, PhotonWire.ApplicationName(datagram))
                        {
                            IsConnected = true,
                            LastReceivedMs = _clock.ElapsedMilliseconds
                        };
                        _peers.Add(from, peer);
                        SendTo(from, PhotonWire.Signal(PhotonWire.ConnectAck));
                        if (PeerConnected != null)
                        {
                            PeerConnected(peer);
                        }
                    }
                    else
                    {
                        // A retried connect whose answer was lost.
                        SendTo(from, PhotonWire.Signal(PhotonWire.ConnectAck));
                    }
                    break;
                case PhotonWire.Operation:
                    if (peer != null && datagram.Length >= 2 && OperationReceived != null)
                    {
                        OperationReceived(peer, datagram[1], PhotonWire.Payload(datagram));
                    }
                    break;
                case PhotonWire.Ping:
                    if (peer != null)
                    {
                        SendTo(from, PhotonWire.Signal(PhotonWire.Pong));
                    }
                    break;
                case PhotonWire.Disconnect:
                    if (peer != null)
                    {
                        Drop(peer);
                    }
                    break;
            }
        }

        internal void Drop(PhotonServerPeer peer)
        {
            if (!_peers.Remove(peer.EndPoint))
            {
                return;
            }
            peer.IsConnected = false;
            if (PeerDisconnected != null)
            {
                PeerDisconnected(peer);
            }
        }

        internal void SendTo(IPEndPoint endPoint, byte[] datagram)
        {
            try
            {
                _socket.Send(datagram, datagram.Length, endPoint);
            }
            catch (SocketException)
            {
                // The client is gone; it will be dropped when it times out.
            }
        }

        private void Receive()
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            while (!_disposed)
            {
                try
                {
                    var datagram = _socket.Receive(ref from);
                    if (datagram.Length > 0)
                    {
                        _incoming.Enqueue(new KeyValuePair<IPEndPoint, byte[]>(from, datagram));
                    }
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            foreach (var peer in new List<PhotonServerPeer>(_peers.Values))
            {
                peer.Disconnect();
            }
            _socket.Dispose();
        }
    }
}
