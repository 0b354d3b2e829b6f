/*
 * Wraps a websocket-sharp socket as a meta-server connection. Socket callbacks arrive off the main
 * thread, and each one is re-dispatched through UnityThreadHelper.Dispatcher before it reaches
 * OnConnect, OnDisconnect or OnMessage subscribers. Every send starts a request timer, and any
 * incoming message clears it. Tick, called each frame, pings at the configured interval and calls
 * Disconnect when a reply is overdue. A close event and Disconnect both swap in a fresh WebSocket
 * for the same endpoint. SetWebSocket moves the four handlers so that only the current socket
 * feeds this object.
 */
using System;
using System.Net.Sockets;
using Aftermath.Client.Core.Utilities;
using Google.Protobuf;
using UnityEngine;
using WebSocketSharp;
using Zenject;

namespace Aftermath.Client.Services.Network
{
    public sealed class WebsocketConnection : IMetaConnection, IDisposable, ITickable
    {
        /// <summary>
        /// Seconds between automatic pings sent from Tick.
        /// </summary>
        private readonly float _pingInterval;
        private readonly string _endpoint;
        /// <summary>
        /// Seconds a sent request may wait for any incoming message before Tick forces Disconnect.
        /// </summary>
        private readonly float _requestTimeout;

        private WebSocket    _websocket;
        /// <summary>
        /// Time of the last ping, on the same seconds scale as GetTotalSeconds; it stays zero until
        /// the first ping.
        /// </summary>
        private double       _pingTime;
        private double       _lastRequestSendTime;
        /// <summary>
        /// Set from a successful Send until the next message arrives; a single reply clears it
        /// however many requests are outstanding.
        /// </summary>
        private bool         _waitingServerAnswer;
        /// <summary>
        /// Unix epoch, used as the base for GetTotalSeconds.
        /// </summary>
        private readonly DateTime _utcStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public WebsocketConnection(MetaConnectionParameters parameters)
        {
            _pingInterval      = parameters.PingInterval;
            _endpoint          = parameters.Endpoint;
            _requestTimeout    = parameters.Timeout;
            SetWebSocket(new WebSocket(_endpoint));
        }

        public event Action            OnConnect;
        public event Action            OnDisconnect;
        public event Action<byte[]>    OnMessage;
        /// <summary>
        /// Reads the current socket, so right after a close or Disconnect it reports false, because
        /// the replacement socket has not been connected yet.
        /// </summary>
        bool                      IMetaConnection.Connected => _websocket.ReadyState == WebSocketState.Open;

        private void OnClose(object sender, CloseEventArgs e)
        {
            // Runs on the main thread. The socket is replaced before subscribers are notified, so
            // a handler that calls ConnectAsync from OnDisconnect connects the new socket, not the
            // closed one.
            UnityThreadHelper.Dispatcher.Dispatch(() =>
                                                  {
                                                      SetWebSocket(new WebSocket(_endpoint));
                                                      OnDisconnect?.SafeInvoke();
                                                  });
        }

        private void OnErrorInternal(object sender, WebSocketSharp.ErrorEventArgs e)
        {
            UnityThreadHelper.Dispatcher.Dispatch(() =>
                                                  {
                                                  });
        }

        private void OnOpen(object sender, EventArgs e)
        {
            UnityThreadHelper.Dispatcher.Dispatch(() =>
                                                  {
                                                      OnConnect?.SafeInvoke();
                                                  });
        }
        
        private void OnMessageInternal(object sender, MessageEventArgs e)
        {
            // The event args are captured and handled later on the main thread, which is also
            // where Tick touches the timeout state.
            UnityThreadHelper.Dispatcher.Dispatch(() =>
                                                  {
                                                      OnMessageHandler(e);
                                                  });
        }
        
        private void OnMessageHandler(MessageEventArgs e)
        {
            // Any message counts as the answer and clears the pending timeout, whether it is a
            // ping reply or an unrelated push.
            StopRequestTimeout();
            OnMessage?.SafeInvoke(e.RawData);
        }

        /// <summary>
        /// Detaches from the old socket before attaching to the new one, so events from a socket
        /// that was swapped out no longer reach this object; a null argument only detaches.
        /// </summary>
        private void SetWebSocket(WebSocket webSocket)
        {
            if (_websocket != null)
            {
                _websocket.OnMessage -= OnMessageInternal;
                _websocket.OnOpen    -= OnOpen;
                _websocket.OnError   -= OnErrorInternal;
                _websocket.OnClose   -= OnClose;
            }

            _websocket = webSocket;
            
            if (_websocket != null)
            {
                _websocket.OnMessage += OnMessageInternal;
                _websocket.OnOpen    += OnOpen;
                _websocket.OnError   += OnErrorInternal;
                _websocket.OnClose   += OnClose;
            }
        }
        
        private void Send(byte[] payload)
        {
            // Payloads sent while the socket is not open are dropped silently and do not start the
            // timeout.
            if (_websocket.ReadyState != WebSocketState.Open)
            {
                return;
            }

            // websocket-sharp's *Async calls use delegate BeginInvoke, which .NET does not run.
            _websocket.Send(payload);
            // The timer restarts on every send. With a 10 s timeout, sends at 100 and 108 with no
            // reply in between move the deadline to 118.
            StartRequestTimeout( );
        }

        void IMetaConnection.Send(byte[] payload)
        {
            Send(payload);
        }

        public void ConnectAsync()
        {
            // The current socket is copied before it is handed to a pool thread, so a swap during
            // the call does not change which socket connects; the result comes back through OnOpen
            // or OnClose.
            var websocket = _websocket;
            System.Threading.Tasks.Task.Run(() => websocket.Connect());
        }

        public void Disconnect()
        {
            // The new socket is swapped in first, which detaches the old socket's close event. The
            // old socket is then closed on a pool thread, and OnDisconnect is raised directly on
            // the calling thread.
            var websocket = _websocket;
            SetWebSocket(new WebSocket(_endpoint));
            System.Threading.Tasks.Task.Run(() => websocket.Close());
            OnDisconnect?.SafeInvoke();
        }

        void ITickable.Tick()
        {
            // Pings and timeout checks are skipped while the socket is not open, so a pending
            // timeout is neither checked nor cleared until it opens again.
            if (_websocket.ReadyState != WebSocketState.Open)
            {
                return;
            }
            
            // Holds seconds from GetTotalSeconds, the same scale as _pingTime and
            // _lastRequestSendTime.
            var realtimeSinceStartup = GetTotalSeconds();
            TryPing(realtimeSinceStartup);
            CheckRequestTimeout(realtimeSinceStartup);
        }

        /// <summary>
        /// _pingTime starts at zero, so the first tick after opening pings unless Ping was called
        /// already. With a 5 s interval, ticks at 100.0 and 104.9 give one ping, the next at 105.0.
        /// </summary>
        private void TryPing(double realtimeSinceStartup)
        {
            var difference = realtimeSinceStartup - _pingTime;

            if (difference < _pingInterval)
            {
                return;
            }

            _pingTime = realtimeSinceStartup;
            Ping();
        }

        /// <summary>
        /// Public, so callers can ping on demand. It resets _pingTime, which pushes the next
        /// automatic ping a full interval out, and like any Send it arms the request timeout.
        /// </summary>
        public void Ping()
        {
            _pingTime = GetTotalSeconds();
            var message = new ClientToServer
            {
                Request = new RequestEnvelope {PingRequest = new PingRequest(), }
            };
            Send(message.ToByteArray());
        }

        /// <summary>
        /// With a 10 s timeout and a send at 200.0, a tick at 209.9 returns early and the tick at
        /// 210.0 disconnects.
        /// </summary>
        private void CheckRequestTimeout(double realtimeSinceStartup)
        {
            if (!_waitingServerAnswer)
            {
                return;
            }

            var difference = realtimeSinceStartup - _lastRequestSendTime;

            if (difference < _requestTimeout)
            {
                return;
            }

            Disconnect();
            // Cleared after Disconnect so that, once a new socket opens, the stale deadline does
            // not disconnect it at once.
            _waitingServerAnswer = false;
        }

        private void StartRequestTimeout()
        {
            _lastRequestSendTime = GetTotalSeconds();
            _waitingServerAnswer = true;
        }

        private double GetTotalSeconds()
        {
            // Local clock time minus a UTC epoch, converted to seconds. Callers only use
            // differences between values from this method, so only a consistent scale matters.
            return  (DateTime.Now              - _utcStart).TotalMilliseconds / 1000;
        }

        private void StopRequestTimeout()
        {
            _waitingServerAnswer = false;
        }
        
        /// <summary>
        /// Clears all subscribers and detaches from the current socket before closing it on a pool
        /// thread, so no late socket event is dispatched back into this object.
        /// </summary>
        void IDisposable.Dispose()
        {
            OnConnect = null;
            OnDisconnect = null;
            OnMessage = null;
            _websocket.OnMessage -= OnMessageInternal;
            _websocket.OnOpen    -= OnOpen;
            _websocket.OnError   -= OnErrorInternal;
            _websocket.OnClose   -= OnClose;
            var websocket = _websocket;
            System.Threading.Tasks.Task.Run(() => websocket.Close());
        }
    }
}
