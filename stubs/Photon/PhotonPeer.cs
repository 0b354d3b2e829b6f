// Stand-in for Photon's ExitGames.Client.Photon.PhotonPeer: a plain UDP transport to "host:port".
// It carries the byte[] of parameter 0 of each operation to the server and hands the server's
// events back as EventData with that byte[] under parameter 0. See PhotonServer for the other end.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        private enum PeerState
        {
            Disconnected,
            Connecting,
            Connected
        }

        private const int ConnectRetryMs = 500;
        private const int PingIntervalMs = 1000;

        private readonly IPhotonPeerListener _listener;
        private readonly ConcurrentQueue<byte[]> _incoming = new ConcurrentQueue<byte[]>();
        private readonly Queue<byte[]> _outgoing = new Queue<byte[]>();
        private readonly Queue<StatusCode> _statuses = new Queue<StatusCode>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();

        private UdpClient _socket;
        private Thread _receiver;
        private PeerState _state;
        private string _applicationName;
        private long _connectStartedMs;
        private long _lastSentMs;
        private long _lastReceivedMs;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            _listener = listener;
        }

        /// <summary>
        /// Milliseconds without any datagram from the server (or without a connect answer) after
        /// which the peer reports TimeoutDisconnect.
        /// </summary>
        public int DisconnectTimeout = 10000;

        /// <summary>
        /// Opens a UDP socket towards the address and starts the handshake; the listener hears
        /// StatusCode.Connect from DispatchIncomingCommands once the server answers. Returns false
        /// when already connecting or when the address does not resolve.
        /// </summary>
        public virtual bool Connect(string serverAddress, string applicationName)
        {
            if (_state != PeerState.Disconnected)
            {
                return false;
            }

            var endPoint = PhotonWire.ParseAddress(serverAddress);
            if (endPoint == null)
            {
                _listener.DebugReturn(DebugLevel.ERROR, "Cannot resolve server address '" + serverAddress + "'");
                return false;
            }

            _socket = new UdpClient(endPoint.AddressFamily);
            _socket.Connect(endPoint);
            _applicationName = applicationName;
            _state = PeerState.Connecting;
            _connectStartedMs = _clock.ElapsedMilliseconds;
            Interlocked.Exchange(ref _lastReceivedMs, _connectStartedMs);
            _lastSentMs = long.MinValue / 2;

            var socket = _socket;
            _receiver = new Thread(() => Receive(socket)) { IsBackground = true, Name = "PhotonPeer receive" };
            _receiver.Start();
            return true;
        }

        /// <summary>
        /// Tells the server and closes the socket; the listener hears StatusCode.Disconnect from the
        /// next DispatchIncomingCommands.
        /// </summary>
        public virtual void Disconnect()
        {
            if (_state == PeerState.Disconnected)
            {
                return;
            }

            TrySend(PhotonWire.DisconnectNotice(StatusCode.Disconnect));
            Close(StatusCode.Disconnect);
        }

        /// <summary>
        /// Queues the byte[] under parameter 0 for the next SendOutgoingCommands. The payload is
        /// copied, so the caller may reuse its array and dictionary. Returns false when not
        /// connected or when parameter 0 is not a byte[].
        /// </summary>
        public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            object value;
            if (_state != PeerState.Connected || customOpParameters == null ||
                !customOpParameters.TryGetValue(0, out value) || !(value is byte[]))
            {
                return false;
            }

            _outgoing.Enqueue(PhotonWire.WithCode(PhotonWire.Operation, customOpCode, (byte[]) value));
            return true;
        }

        /// <summary>
        /// Sends one queued datagram (or a connect retry or keep-alive when due). Returns true while
        /// more is queued.
        /// </summary>
        public virtual bool SendOutgoingCommands()
        {
            var now = _clock.ElapsedMilliseconds;
            if (_state == PeerState.Connecting)
            {
                if (now - _lastSentMs >= ConnectRetryMs)
                {
                    TrySend(PhotonWire.ConnectRequest(_applicationName));
                    _lastSentMs = now;
                }
                return false;
            }

            if (_state != PeerState.Connected)
            {
                return false;
            }

            if (_outgoing.Count > 0)
            {
                TrySend(_outgoing.Dequeue());
                _lastSentMs = now;
            }
            else if (now - _lastSentMs >= PingIntervalMs)
            {
                TrySend(PhotonWire.Signal(PhotonWire.Ping));
                _lastSentMs = now;
            }

            return _outgoing.Count > 0;
        }

        /// <summary>
        /// Hands one received message (or status change) to the listener. Returns true while more
        /// is waiting.
        /// </summary>
        public virtual bool DispatchIncomingCommands()
        {
            if (_statuses.Count > 0)
            {
                _listener.OnStatusChanged(_statuses.Dequeue());
                return _statuses.Count > 0 || !_incoming.IsEmpty;
            }

            if (_state == PeerState.Disconnected)
            {
                return false;
            }

            var silentMs = _clock.ElapsedMilliseconds - Interlocked.Read(ref _lastReceivedMs);
            if (silentMs > DisconnectTimeout)
            {
                Close(StatusCode.TimeoutDisconnect);
                return true;
            }

            byte[] datagram;
            if (!_incoming.TryDequeue(out datagram))
            {
                return false;
            }

            switch (datagram[0])
            {
                case PhotonWire.ConnectAck:
                    if (_state == PeerState.Connecting)
                    {
                        _state = PeerState.Connected;
                        _listener.OnStatusChanged(StatusCode.Connect);
                    }
                    break;
                case PhotonWire.Event:
                    if (_state == PeerState.Connected && datagram.Length >= 2)
                    {
                        var eventData = new EventData { Code = datagram[1] };
                        eventData.Parameters[0] = PhotonWire.Payload(datagram);
                        _listener.OnEvent(eventData);
                    }
                    break;
                case PhotonWire.Disconnect:
                    var reason = datagram.Length > 1 ? (StatusCode) datagram[1] : StatusCode.DisconnectByServer;
                    Close(reason == StatusCode.DisconnectByServerLogic || reason == StatusCode.DisconnectByServerUserLimit
                        ? reason
                        : StatusCode.DisconnectByServer);
                    return true;
            }

            return !_incoming.IsEmpty;
        }

        private void Close(StatusCode status)
        {
            _state = PeerState.Disconnected;
            _outgoing.Clear();
            _statuses.Enqueue(status);
            var socket = _socket;
            _socket = null;
            if (socket != null)
            {
                socket.Dispose();
            }
            byte[] dropped;
            while (_incoming.TryDequeue(out dropped))
            {
            }
        }

        private void TrySend(byte[] datagram)
        {
            try
            {
                if (_socket != null)
                {
                    _socket.Send(datagram, datagram.Length);
                }
            }
            catch (SocketException e)
            {
                // A refused datagram (nobody listening yet) is retried or ends in a timeout.
                _listener.DebugReturn(DebugLevel.INFO, "Send failed: " + e.SocketErrorCode);
            }
        }

        private void Receive(UdpClient socket)
        {
            var any = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                try
                {
                    var datagram = socket.Receive(ref any);
                    if (datagram.Length == 0)
                    {
                        continue;
                    }
                    Interlocked.Exchange(ref _lastReceivedMs, _clock.ElapsedMilliseconds);
                    if (datagram[0] != PhotonWire.Pong)
                    {
                        _incoming.Enqueue(datagram);
                    }
                }
                catch (SocketException)
                {
                    // An ICMP "port unreachable" for an earlier datagram; keep listening until closed.
                    if (!ReferenceEquals(System.Threading.Volatile.Read(ref _socket), socket))
                    {
                        return;
                    }
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }
    }
}
