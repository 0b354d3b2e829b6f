/*
 * Keeps a meta-server connection alive between StartWatch and EndWatch. Starting asks the funnel
 * selection service for an endpoint and builds a connection for it through the factory. It then
 * announces the connection and launches a reconnect coroutine, which retries ConnectAsync until
 * OnConnect arrives or the reconnection timeout elapses; on timeout it dispatches connection loss.
 * A disconnect restarts that coroutine, an application pause tears the connection down, and a
 * resume rebuilds it. The flags _watching, _paused and _connecting decide which path runs, and
 * Tick forwards frames to the connection so its ping and timeout logic runs.
 */
using System;
using System.Collections;
using Aftermath.Client.Analytics;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.Client.Signals.MetaNetwork;
using Aftermath.Common.Utils;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Services.Network
{
    public sealed class WebsocketConnectionWatcher : IConnectionWatcher, IDisposable, ITickable
    {
        /// <summary>
        /// Marked Serializable so Unity can serialize both timings, which are in seconds.
        /// </summary>
        [Serializable]
        public struct Parameters
        {
            /// <summary>
            /// Total real time the Reconnect loop keeps trying before it gives up and dispatches
            /// connection loss.
            /// </summary>
            public float ReconnectionTimeoutInSeconds;
            /// <summary>
            /// Wait inserted before every attempt after the first; the first attempt starts one
            /// frame after the coroutine begins.
            /// </summary>
            public float DelayBeforeReconnectionInSeconds;
            
        }

        /// <summary>
        /// Null until a funnel is selected, and set back to null by EndWatch.
        /// </summary>
        private IMetaConnection                           _connection;
        private readonly float                           _reconnectionTimeoutInSeconds;
        private readonly float                           _delayBeforeReconnectionInSeconds;
        private readonly IAsyncProcessor                 _asyncProcessor;
        private readonly IApplicationStatesProcessor     _applicationStatesProcessor;
        private readonly IMetaConnectionLostAction       _connectionLostAction;
        private readonly IOnMetaConnectionUpAction       _onMetaConnectionUpAction;
        private readonly IOnMetaConnectionDownAction     _onMetaConnectionDownAction;
        private readonly IFactory<MetaConnectionParameters,IMetaConnection> _connectionFactory;
        private readonly IFunnelSelectionService         _funnelSelectionService;
        private readonly IOnMetaFunnelSelectedAction     _funnelSelectedAction;
        private readonly IProvider<MetaConnectionParameters> _connectionsProvider;
        private readonly IAppStartFunnelCollector        _appStartFunnelCollector;

        /// <summary>
        /// Handle of the running Reconnect coroutine, or null; StartReconnection uses it to keep at
        /// most one loop running.
        /// </summary>
        private Coroutine _reconnection;
        /// <summary>
        /// Set by StartWatch; cleared by EndWatch or by a funnel selection error. The pause handler
        /// only acts while it is set.
        /// </summary>
        private bool      _watching;
        /// <summary>
        /// Set while a ConnectAsync call is outstanding. OnConnect and OnDisconnect clear it, and
        /// Reconnect waits frame by frame while it is set.
        /// </summary>
        private bool      _connecting;
        /// <summary>
        /// Last pause state reported by the application. While paused, StartWatch and EndWatch only
        /// record _watching and leave subscriptions to the pause handler.
        /// </summary>
        private bool      _paused;

        public WebsocketConnectionWatcher(Parameters parameters,
                                          IAsyncProcessor asyncProcessor,
                                          IApplicationStatesProcessor applicationStatesProcessor,
                                          IMetaConnectionLostAction connectionLostAction,
                                          IOnMetaConnectionUpAction onMetaConnectionUpAction,
                                          IOnMetaConnectionDownAction onMetaConnectionDownAction,
                                          IFactory<MetaConnectionParameters, IMetaConnection> connectionFactory,
                                          IFunnelSelectionService funnelSelectionService,
                                          IOnMetaFunnelSelectedAction funnelSelectedAction,
                                          IProvider<MetaConnectionParameters> connectionsProvider,
                                          IAppStartFunnelCollector appStartFunnelCollector)
        {
            _reconnectionTimeoutInSeconds     = parameters.ReconnectionTimeoutInSeconds;
            _delayBeforeReconnectionInSeconds = parameters.DelayBeforeReconnectionInSeconds;
            _asyncProcessor                   = asyncProcessor;
            _applicationStatesProcessor       = applicationStatesProcessor;
            _connectionLostAction             = connectionLostAction;
            _onMetaConnectionUpAction         = onMetaConnectionUpAction;
            _onMetaConnectionDownAction       = onMetaConnectionDownAction;
            _connectionFactory                = connectionFactory;
            _funnelSelectionService           = funnelSelectionService;
            _funnelSelectedAction             = funnelSelectedAction;
            _connectionsProvider              = connectionsProvider;
            _appStartFunnelCollector          = appStartFunnelCollector;
            // Subscribed for the watcher's whole lifetime, independent of StartWatch, so pause
            // state is tracked even before watching begins; Dispose removes it.
            _applicationStatesProcessor.OnApplicationPaused += OnApplicationPaused;
        }

        /// <summary>
        /// Stops any retry loop and reports the link as up; because the coroutine is stopped, it
        /// never dispatches connection loss for this cycle.
        /// </summary>
        private void OnConnect()
        {
            if (_connecting)
            {
            }

            _connecting = false;
            _appStartFunnelCollector.OnConnectedToMeta();
            StopReconnection();
            _onMetaConnectionUpAction.Dispatch();
        }

        /// <summary>
        /// Every disconnect clears _connecting, including a failed attempt whose socket closes, so
        /// a running Reconnect loop issues the next attempt; if no loop is running, a new one
        /// starts.
        /// </summary>
        private void OnDisconnect()
        {
            if (_connecting)
            {
            }

            _connecting = false;
            StartReconnection();
            _onMetaConnectionDownAction.Dispatch();
        }
        
        private void StartReconnection()
        {
            if (_reconnection != null)
            {
                return;
            }

            _reconnection = _asyncProcessor.StartCoroutine(Reconnect());
        }
        
        private void StopReconnection()
        {
            if (_reconnection == null)
            {
                return;
            }

            _asyncProcessor.StopCoroutine(_reconnection);
            _reconnection = null;
        }

        private IEnumerator Reconnect()
        {
            // Defers the first attempt by one frame, so the disconnect handler that started the
            // loop finishes before ConnectAsync runs.
            yield return null;

            int connectAttempt = 1;

            // Created once and reused for every retry.
            WaitForSeconds delay = new WaitForSeconds(_delayBeforeReconnectionInSeconds);
            // realtimeSinceStartup ignores Time.timeScale, so the timeout is measured in real
            // seconds.
            var            start = Time.realtimeSinceStartup;
            float timeElapsed;
            
            do
            {
                // The timeout is checked before the delay, so the last attempt can start after the
                // timeout has passed. With a 2 s delay and a 10 s timeout, a failure seen at 9.5 s
                // leads to an attempt at about 11.5 s, and the loop exit then cuts that attempt
                // off.
                if (!_connecting)
                {
                    if (connectAttempt != 1)
                    {
                        yield return delay;
                    }

                    _connecting = true;
                    _connection.ConnectAsync();
                    connectAttempt++;
                }
                else
                {
                    // While an attempt is outstanding, the loop waits one frame and checks again;
                    // this waiting still counts toward the timeout.
                    yield return null;
                }

                timeElapsed = Time.realtimeSinceStartup - start;
            } while (timeElapsed < _reconnectionTimeoutInSeconds);

            if (_connecting)
            {
                // WebsocketConnection.Disconnect raises OnDisconnect synchronously. Because
                // _reconnection is still set at that moment, StartReconnection returns without
                // starting a new loop.
                _connection.Disconnect();
                _connecting = false;
            }

            // Cleared before the dispatch, so a later disconnect can start a fresh loop.
            _reconnection = null;

            _connectionLostAction.Dispatch();
        }

        /// <summary>
        /// _paused is recorded even when not watching, so a later StartWatch knows to wait. On
        /// pause, the watcher detaches from the connection before disconnecting it, so its own
        /// OnDisconnect does not start a retry. On resume, it reattaches and starts reconnecting;
        /// if no connection was built yet, it restarts funnel selection instead.
        /// </summary>
        private void OnApplicationPaused(bool paused)
        {
            _paused = paused;
            
            if (!_watching)
            {
                return;
            }
            
            if (_paused)
            {
                StopReconnection();
                // Funnel selection was still pending, so only its subscriptions are dropped;
                // resume asks for a funnel again.
                if (_connection == null)
                {
                    _funnelSelectionService.OnFunnelSelected -= OnFunnelSelected;
                    _funnelSelectionService.OnError -= OnFunnelSelectError;
                    return;
                }
                _connection.OnConnect -= OnConnect;
                _connection.OnDisconnect -= OnDisconnect;
                _connection.Disconnect();
                // The down action is dispatched only when no connect attempt was in flight. The
                // flag is then cleared because the detached connection can no longer report back.
                if (!_connecting)
                {
                    _onMetaConnectionDownAction.Dispatch();
                }
                _connecting = false;
            }
            else
            {
                if (_connection == null)
                {
                    _funnelSelectionService.OnFunnelSelected += OnFunnelSelected;
                    _funnelSelectionService.OnError += OnFunnelSelectError;
                    _funnelSelectionService.SelectFunnel();
                    return;
                }
                _connection.OnConnect += OnConnect;
                _connection.OnDisconnect += OnDisconnect;
                StartReconnection();
            }
        }

        /// <summary>
        /// Idempotent. While paused it only marks the watcher active, and the resume handler
        /// performs the funnel selection instead.
        /// </summary>
        public void StartWatch()
        {
            if (_watching)
            {
                return;
            }

            _watching = true;

            if (_paused)
            {
                return;
            }

            _funnelSelectionService.OnFunnelSelected += OnFunnelSelected;
            _funnelSelectionService.OnError += OnFunnelSelectError;
            _funnelSelectionService.SelectFunnel();
        }

        /// <summary>
        /// A failed selection stops watching entirely, so StartWatch must be called again to retry;
        /// listeners learn of the failure through the connection-lost action.
        /// </summary>
        private void OnFunnelSelectError()
        {
            _funnelSelectionService.OnFunnelSelected -= OnFunnelSelected;
            _funnelSelectionService.OnError -= OnFunnelSelectError;
            _watching = false;
            _connectionLostAction.Dispatch();
        }

        /// <summary>
        /// The selected funnel is set as Endpoint on the provider's parameters before the factory
        /// builds the connection. Subscribers of the funnel-selected action receive the connection
        /// before this watcher attaches to it and starts the first attempt.
        /// </summary>
        private void OnFunnelSelected(string funnel)
        {
            _funnelSelectionService.OnFunnelSelected -= OnFunnelSelected;
            _funnelSelectionService.OnError -= OnFunnelSelectError;
            
            var parameters = _connectionsProvider.Get();
            parameters.Endpoint = funnel;
            _connection = _connectionFactory.Create(parameters);
            _funnelSelectedAction.Dispatch(_connection);
            _connection.OnConnect += OnConnect;
            _connection.OnDisconnect += OnDisconnect;
            StartReconnection();
        }

        public void EndWatch()
        {
            if (!_watching)
            {
                return;
            }

            _watching = false;
            
            // While paused, the pause handler has already removed the subscriptions, so only the
            // flag changes and _connection is kept.
            if (_paused)
            {
                return;
            }
            
            _funnelSelectionService.OnFunnelSelected -= OnFunnelSelected;
            _funnelSelectionService.OnError -= OnFunnelSelectError;

            if (_connection != null)
            {
                _connection.OnConnect -= OnConnect;
                _connection.OnDisconnect -= OnDisconnect;
            }

            // The connection is only dereferenced here; it is neither disconnected nor disposed.
            _connection = null;
            StopReconnection();
        }

        void IDisposable.Dispose()
        {
            // The pause subscription is removed first, so no pause callback can reattach handlers
            // after EndWatch.
            _applicationStatesProcessor.OnApplicationPaused -= OnApplicationPaused;
            EndWatch();
        }

        /// <summary>
        /// Forwards the frame to the connection's ping and timeout logic, so the factory's
        /// connection must implement ITickable, as WebsocketConnection does.
        /// </summary>
        public void Tick()
        {
            if (_connection != null)
            {
                ((ITickable)_connection).Tick();
            }
        }
    }
}
