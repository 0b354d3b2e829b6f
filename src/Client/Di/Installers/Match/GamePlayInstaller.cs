/*
 * Builds the match core by running four nested installers on the same container: connection,
 * states, game loop and input. Parameters carries the tuning numbers; the states and game-loop
 * installers get the whole object, while the input installer gets only HistorySize. Many of those
 * numbers are bound as bare int or float. WhenInjectedInto then routes each one, so every
 * constructor receives its own value even though several share a type.
 */
using Aftermath.Client.Core.StateMachine;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Core.GameTickSystems;
using Aftermath.Client.GamePlay.Factories;
using Aftermath.Client.GamePlay.Inputs;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.StateMachine;
using Aftermath.Client.Logs;
using Aftermath.Client.Models;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.Common;
using Aftermath.Common.Logging;
using Aftermath.Common.Match;
using Aftermath.Common.Utils.StateMachine;
using JetBrains.Annotations;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match
{
    /// <summary>
    /// The match core: the connection, the state machine with its seven states and the frame runner
    /// that drives it, the server state buffer, the game loop with its tick systems, the input
    /// pipeline and the processed state the presenters read.
    /// </summary>
    public sealed class GamePlayInstaller : Installer<GamePlayInstaller.Parameters, GamePlayInstaller>
    {
        /// <summary>
        /// Plain fields with no checks here; whatever values the caller sets are bound as they are.
        /// </summary>
        public sealed class Parameters
        {
            /// <summary>
            /// Reaches GameStateDataBuffer.
            /// </summary>
            public int BufferSize;
            /// <summary>
            /// Reaches GameStateHistory and GameLogic, and through the input installer also
            /// InputSampler.
            /// </summary>
            public int HistorySize;
            /// <summary>
            /// Reaches both the connecting and the reconnecting state.
            /// </summary>
            public int ConnectingAttemps;
            /// <summary>
            /// Reaches GameLoopInitializeService and GameLoop.
            /// </summary>
            public int InitialBufferSize;
            /// <summary>
            /// Reaches MatchResultsState.
            /// </summary>
            public float MatchEndTime;
            /// <summary>
            /// Reaches ForceDisconnectTickSystem under the id "WithSkips".
            /// </summary>
            public float TimeToForceDisconnectWhenSkips;
            /// <summary>
            /// Reaches ForceDisconnectTickSystem under the id "WithHighLatency".
            /// </summary>
            public float TimeToForceDisconnectWhenHighLatency;
        }

        /// <summary>
        /// Kept from construction until InstallBindings passes it on.
        /// </summary>
        private readonly Parameters _parameters;

        public GamePlayInstaller(Parameters parameters)
        {
            _parameters = parameters;
        }

        /// <summary>
        /// Each nested installer adds its bindings to this installer's container rather than to a
        /// sub-container.
        /// </summary>
        public override void InstallBindings()
        {
            // Installer<T>.Install lets the container create the installer and run its bindings on
            // that same container.
            ConnectionInstaller.Install(Container);
            StatesInstaller.Install(Container, _parameters);
            GameLoopInstaller.Install(Container, _parameters);
            InputInstaller.Install(Container, _parameters.HistorySize);
        }

        /// <summary>
        /// Only the container creates this class, so the annotation keeps it from being reported as
        /// unused.
        /// </summary>
        [UsedImplicitly]
        private sealed class ConnectionInstaller : Installer<ConnectionInstaller>
        {
            public override void InstallBindings()
            {
                // A factory rather than an instance, so the connection can create listeners on
                // demand.
                Container.Bind<IFactory<PhotonPeerListener>>().To<PhotonPeerListener.Factory>().AsSingle();
                // The interface bindings below use FromResolve, so they hand out this one
                // connection rather than new ones.
                Container.Bind<GameplayServerConnection>().AsSingle();
                // LocalSimulationInstaller unbinds both of these and puts the local connection in place.
                Container.Bind<IGameplayConnection>().To<GameplayServerConnection>().FromResolve();
                // Resolved through the interface, so whichever connection is in place is disposed with
                // the scene.
                Container.Bind<System.IDisposable>().To<IGameplayConnection>().FromResolve();

                // Created with the scene so it listens to the connection before the first state comes.
                Container.BindInterfacesAndSelfTo<GameStateDataReciver>().AsSingle().NonLazy();
            }
        }

        /// <summary>
        /// Zenject passes the Parameters given to Install into this constructor.
        /// </summary>
        [UsedImplicitly]
        private sealed class StatesInstaller : Installer<Parameters, StatesInstaller>
        {
            private readonly Parameters _parameters;

            public StatesInstaller(Parameters parameters)
            {
                _parameters = parameters;
            }

            public override void InstallBindings()
            {
                // Every state is bound as IState, so the machine receives all of them as one list.
                Container.BindInterfacesAndSelfTo<ConnectingToGameServerState>().AsSingle();
                Container.BindInterfacesAndSelfTo<ReconnectingToGameServerState>().AsSingle();
                Container.BindInterfacesAndSelfTo<InitGameLoopState>().AsSingle();
                Container.BindInterfacesAndSelfTo<InGameplayState>().AsSingle();
                Container.BindInterfacesAndSelfTo<MatchResultsState>().AsSingle();
                Container.BindInterfacesAndSelfTo<DisconnectedState>().AsSingle();
                Container.BindInterfacesAndSelfTo<LeaveMatchState>().AsSingle();

                // WhenInjectedInto gives this value to every int the two connecting states'
                // constructors ask for, not just to one named parameter.
                Container.Bind<int>().FromInstance(_parameters.ConnectingAttemps)
                    .WhenInjectedInto(typeof(ConnectingToGameServerState), typeof(ReconnectingToGameServerState));
                // Likewise, any float MatchResultsState asks for receives MatchEndTime.
                Container.Bind<float>().FromInstance(_parameters.MatchEndTime).WhenInjectedInto<MatchResultsState>();

                // AsSingle, so every consumer of IFiniteStateMachine shares one machine and one
                // current state.
                Container.Bind<IFiniteStateMachine>().To<BaseFiniteStateMachine>().AsSingle();
                // Bound only under its interfaces, so it runs only through the Zenject lifecycle
                // interfaces it implements.
                Container.BindInterfacesTo<FrameStateMachineRunner>().AsSingle();
            }
        }

        /// <summary>
        /// Gets the same Parameters object as the states installer.
        /// </summary>
        [UsedImplicitly]
        private sealed class GameLoopInstaller : Installer<Parameters, GameLoopInstaller>
        {
            private readonly Parameters _parameters;

            public GameLoopInstaller(Parameters parameters)
            {
                _parameters = parameters;
            }

            public override void InstallBindings()
            {
                Container.Bind<Log>().To<GameplayLog>().AsSingle();
                // The pools are a single shared instance, so the state factory and any other user
                // of the pools draw from the same set.
                Container.Bind<GameState.GameStatePools>().AsSingle();
                Container.Bind<IFactory<GameState>>().To<GameStateFactory>().AsSingle();

                Container.Bind<GameStateHistory>().AsSingle();
                // The local match's server logic keeps a history of the same length.
                Container.Bind<int>().FromInstance(_parameters.HistorySize)
                    .WhenInjectedInto(typeof(GameStateHistory), typeof(GameLogic));

                Container.Bind<IGameStateInterpolator>().To<GameStateInterpolator>().AsSingle();
                // Only the buffer's interfaces are bound, so it cannot be injected by its concrete
                // type.
                Container.BindInterfacesTo<GameStateDataBuffer>().AsSingle();
                // Every int in GameStateDataBuffer's constructor gets BufferSize.
                Container.Bind<int>().FromInstance(_parameters.BufferSize).WhenInjectedInto<GameStateDataBuffer>();

                Container.Bind<IGameTickService>().To<GameTickService>().AsSingle();
                // One GameTickData is shared by all who inject it.
                Container.Bind<GameTickData>().AsSingle();

                Container.Bind<IGameLoopInitializeService>().To<GameLoopInitializeService>().AsSingle();
                // InGameplayState ticks the loop itself, so it is not bound as an ITickable.
                Container.Bind<GameLoop>().AsSingle();
                // Both constructors receive the same InitialBufferSize for any int they request.
                Container.Bind<int>().FromInstance(_parameters.InitialBufferSize)
                    .WhenInjectedInto(typeof(GameLoopInitializeService), typeof(GameLoop));

                Container.Bind<ForceDisconnectTickSystem>().AsSingle();
                // Two float bindings target the same class, so the ids tell them apart.
                // ForceDisconnectTickSystem's parameters must carry the matching ids "WithSkips"
                // and "WithHighLatency", or Zenject finds two candidates.
                Container.Bind<float>().WithId("WithSkips").FromInstance(_parameters.TimeToForceDisconnectWhenSkips)
                    .WhenInjectedInto<ForceDisconnectTickSystem>();
                Container.Bind<float>().WithId("WithHighLatency").FromInstance(_parameters.TimeToForceDisconnectWhenHighLatency)
                    .WhenInjectedInto<ForceDisconnectTickSystem>();
                // These tick systems are bound only by concrete type and not as ITickable, so
                // Zenject never ticks them; whoever injects them has to call them.
                Container.Bind<UpdateTimeOffsetTickSystem>().AsSingle();
                Container.Bind<SynchronizeTimeTickSystem>().AsSingle();
                Container.Bind<MarkInputTickSystem>().AsSingle();
                Container.Bind<UpdateTimeTickSystem>().AsSingle();
                Container.Bind<CalculateLeadTimeTickSystem>().AsSingle();
                Container.Bind<CheckFinishMatchTickSystem>().AsSingle();
                Container.Bind<ApplyGameStateTickSystem>().AsSingle();

                // The presenters read the processed state through IProvider<ProcessedGameStateData>.
                Container.BindInterfacesTo<LocalGameStateProvider>().AsSingle();
                // Reachable only through the interfaces VfxTypeProvider implements.
                Container.BindInterfacesTo<VfxTypeProvider>().AsSingle();
            }
        }

        /// <summary>
        /// Takes only the history length, not the whole Parameters.
        /// </summary>
        [UsedImplicitly]
        private sealed class InputInstaller : Installer<int, InputInstaller>
        {
            private readonly int _historySize;

            public InputInstaller(int historySize)
            {
                _historySize = historySize;
            }

            public override void InstallBindings()
            {
                // One InputData instance is shared by everything that injects it.
                Container.Bind<InputData>().AsSingle();
                Container.Bind<IInputSampler>().To<InputSampler>().AsSingle();
                // Any int InputSampler asks for is the history length, the same value given to
                // GameStateHistory.
                Container.Bind<int>().FromInstance(_historySize).WhenInjectedInto<InputSampler>();
                // Resolving IInputSender yields InputPacker. InputSender below is a separate
                // singleton bound by its own type.
                Container.Bind<IInputSender>().To<InputPacker>().AsSingle();
                Container.Bind<InputSender>().AsSingle();
            }
        }
    }
}
