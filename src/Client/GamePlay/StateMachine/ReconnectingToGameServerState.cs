/*
 * State for reconnecting to the gameplay server. It reuses the base connecting-state behaviour and
 * wraps it in two notifications: the start action is dispatched after the base has entered, and
 * the stop action after the base has exited.
 */
using System;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.Common.Utils.StateMachine;

namespace Aftermath.Client.GamePlay.StateMachine
{
    /// <summary>
    /// Reconnection to gameplay server
    /// </summary>
    public class ReconnectingToGameServerState : BaseConnectingToServerState
    {
        #region Fields

        private readonly IStartReconnectingToGameServerAction _startReconnectingToGameServerAction;
        private readonly IStopReconnectingToGameServerAction _stopReconnectingToGameServerAction;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// The connection, connect service, attempt count and match info go straight to the base;
        /// the two actions are only stored.
        /// </summary>
        public ReconnectingToGameServerState(
            IGameplayConnection gameplayConnection, IGameplayConnectService gameplayConnectService,
            Int32 connectAttempts, MatchInfo matchInfo,
            IStartReconnectingToGameServerAction startReconnectingToGameServerAction,
            IStopReconnectingToGameServerAction stopReconnectingToGameServerAction)
            : base(gameplayConnection, gameplayConnectService, connectAttempts, matchInfo)
        {
            _startReconnectingToGameServerAction = startReconnectingToGameServerAction;
            _stopReconnectingToGameServerAction = stopReconnectingToGameServerAction;
        }

        #endregion

        #region Methods

        public override void OnEnter(IFiniteStateMachine finiteStateMachine)
        {
            base.OnEnter(finiteStateMachine);

            // Runs after base.OnEnter returns, once for each entry into this state.
            _startReconnectingToGameServerAction.Dispatch();
        }

        public override void OnExit(IFiniteStateMachine finiteStateMachine)
        {
            base.OnExit(finiteStateMachine);

            // Runs after base.OnExit, so each visit to this state pairs one start dispatch with
            // one stop dispatch.
            _stopReconnectingToGameServerAction.Dispatch();
        }

        #endregion
    }
}
