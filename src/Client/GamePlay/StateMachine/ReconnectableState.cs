/*
 * Game state that keeps the gameplay connection running and turns a lost connection into
 * reconnection. While the state is active it handles incoming and then outgoing traffic on every
 * update, and it listens for the connection's disconnect event and for application pause changes.
 * A pause followed by a resume forces a disconnect, and any disconnect moves the machine to
 * ReconnectingToGameServerState. Subscriptions are added in OnEnter and removed in OnExit or
 * Dispose.
 */
using System;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.Common.Utils.StateMachine;

namespace Aftermath.Client.GamePlay.StateMachine
{
    // Base state for game states that need disconnect processing
    public class ReconnectableState : State, IDisposable
    {
        #region Fields

        private readonly IGameplayConnection _gameplayConnection;
        private readonly IApplicationStatesProcessor _applicationStatesProcessor;

        /// <summary>
        /// Set when the application pauses and cleared on the following resume. A resume with no
        /// earlier pause leaves the connection alone.
        /// </summary>
        private Boolean _wasPaused;

        #endregion


        #region Constructors and Destructor

        public ReconnectableState(
            IGameplayConnection gameplayConnection,
            IApplicationStatesProcessor applicationStatesProcessor)
        {
            _gameplayConnection = gameplayConnection;
            _applicationStatesProcessor = applicationStatesProcessor;
        }

        /// <summary>
        /// Detaches both handlers behind null checks, so it can run whether or not the state was
        /// ever entered.
        /// </summary>
        public virtual void Dispose()
        {
            if (_gameplayConnection != null)
            {
                _gameplayConnection.OnDisconnect -= OnDisconnected;
            }

            if (_applicationStatesProcessor != null)
            {
                _applicationStatesProcessor.OnApplicationPaused -= OnApplicationPaused;
            }
        }

        #endregion


        #region Methods

        public override void OnEnter(IFiniteStateMachine finiteStateMachine)
        {
            base.OnEnter(finiteStateMachine);
            _gameplayConnection.OnDisconnect += OnDisconnected;
            _applicationStatesProcessor.OnApplicationPaused += OnApplicationPaused;
        }

        /// <summary>
        /// Example: pause(true) sets the flag, then pause(false) clears it and calls Disconnect.
        /// Two resumes in a row disconnect only once.
        /// </summary>
        private void OnApplicationPaused(Boolean paused)
        {
            if (paused)
            {
                _wasPaused = true;
            }
            else
            {
                if (_wasPaused)
                {
                    _wasPaused = false;

                    if (_gameplayConnection != null)
                    {
                        _gameplayConnection.Disconnect();
                    }
                }
            }
        }

        public override void OnExit(IFiniteStateMachine finiteStateMachine)
        {
            base.OnExit(finiteStateMachine);
            _gameplayConnection.OnDisconnect -= OnDisconnected;
            _applicationStatesProcessor.OnApplicationPaused -= OnApplicationPaused;
        }

        public override void OnUpdate(IFiniteStateMachine finiteStateMachine, Single deltaTime)
        {
            _gameplayConnection.HandleIncomingTraffic();
            _gameplayConnection.SendOutgoingTraffic();
        }

        /// <summary>
        /// Switches to the reconnecting state first, then drops the pause handler so a later resume
        /// cannot call Disconnect again. The disconnect handler stays attached until OnExit or
        /// Dispose.
        /// </summary>
        private void OnDisconnected()
        {
            CurrentFiniteStateMachine.SetState<ReconnectingToGameServerState>();

            if (_applicationStatesProcessor != null)
            {
                _applicationStatesProcessor.OnApplicationPaused -= OnApplicationPaused;
            }
        }

        #endregion
    }
}
