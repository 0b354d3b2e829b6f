/*
 * Plays out a dropped match connection over a real PhotonServer on a local port. A
 * GameplayServerConnection and a GameplayConnectService are built by hand, and a scene container
 * gets the reconnecting and disconnected screens from their installers. The server's PeerConnected
 * handler shares three locals with the test: a connect counter, the latest peer and a refuse flag.
 * The test first pumps the connection by hand until it is open, and only then enters
 * InitGameLoopState. It then sets refuse and drops the peer, and updates the machine until it
 * reaches DisconnectedState. Journal wraps each screen action, so the recorded list shows both the
 * order of the actions and the screens active after each one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Aftermath.Client.Di.Installers.Match.UiInstallers;
using Aftermath.Client.Presentation;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs;
using Aftermath.Client.Analytics;
using Aftermath.Client.Core.StateMachine;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Debug;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Packing;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.GamePlay.StateMachine;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.Common.Utils.StateMachine;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Match
{
    /// <summary>
    /// A match in progress whose game server drops the player and then refuses it: the states go to
    /// reconnecting, spend the connect attempts, and end disconnected, showing and hiding the match scene's screens.
    /// </summary>
    public class ConnectionLossTests : IDisposable
    {
        /// <summary>
        /// Each test instance starts from a reset engine loop and a fresh, randomly named temp data
        /// folder, while resources are read from the Resources folder beside the test binaries.
        /// </summary>
        public ConnectionLossTests()
        {
            EngineLoop.Reset();
            Application.SetDataPaths(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "connection-loss-" + System.IO.Path.GetRandomFileName()), null,
                System.IO.Path.Combine(AppContext.BaseDirectory, "Resources"));
        }

        public void Dispose()
        {
            EngineLoop.Reset();
        }

        private sealed class ListenerFactory : IFactory<PhotonPeerListener>
        {
            public PhotonPeerListener Create() => new PhotonPeerListener();
        }

        /// <summary>Notes each action of the states, passes it on to the match scene's own signal, and notes the screens then shown.</summary>
        private sealed class Journal : IStartReconnectingToGameServerAction, IStopReconnectingToGameServerAction,
            IDisconnectedFromGameServerAction
        {
            private readonly List<string> _entries;
            private readonly string _name;
            private readonly Action _real;
            public Journal(List<string> entries, string name, Action real) { _entries = entries; _name = name; _real = real; }

            /// <summary>
            /// The name is recorded before the wrapped action runs and the screens after it. Names
            /// are stripped of "(Clone)" and sorted, so the entry does not depend on the order in
            /// which objects are found. With no active view the entry is "screens: " with its
            /// trailing space.
            /// </summary>
            public void Dispatch()
            {
                _entries.Add(_name);
                _real();
                _entries.Add("screens: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<View>()
                    .Where(v => v.gameObject.activeInHierarchy).Select(v => v.gameObject.name.Replace("(Clone)", "")).OrderBy(n => n)));
            }
        }

        private sealed class NoLeave : ILeaveGameplayAction
        {
            /// <summary>
            /// Throwing makes the test fail if the disconnected state's leave action is ever
            /// dispatched.
            /// </summary>
            public void Dispatch() => throw new InvalidOperationException("nobody taps the disconnected screen here");
        }

        private sealed class NoAsync : IAsyncProcessor
        {
            /// <summary>
            /// Coroutines handed to this processor are never run, and null is returned in place of
            /// a Coroutine.
            /// </summary>
            public Coroutine StartCoroutine(IEnumerator routine) => null;
            public void StopCoroutine(IEnumerator routine) { }
            public void StopCoroutine(Coroutine routine) { }
            public void StopAllCoroutines() { }
        }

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
            public string Get() => "player-1";
            public void Set(string accountId, bool persistent) { }
            public void SetPrefferedAccounts(IEnumerable<string> accountIds) { }
            public IEnumerable<string> GetPrefferedAccounts() => new string[0];
        }

        /// <summary>
        /// OnInitilized is never raised and Initialize does nothing.
        /// </summary>
        private sealed class LoopNeverReady : IGameLoopInitializeService
        {
            public event Action OnInitilized;
            public void Initialize() { }
        }

        private sealed class AppStates : IApplicationStatesProcessor
        {
            public event Action<bool> OnApplicationPaused;
            public event Action OnApplicationQuited;
            public event Action<bool> OnApplicationFocused;
        }

        [Fact]
        public void DroppedPlayerGoesReconnectingThenDisconnected()
        {
            // Port 0 lets the system choose a free port, which matchInfo reads back from
            // server.Port.
            using (var server = new PhotonServer(0))
            {
                var refuse = false;
                var connects = 0;
                PhotonServerPeer peer = null;
                // Every connect is counted and its peer kept; once refuse is set, each new peer is
                // disconnected as soon as it arrives.
                server.PeerConnected += p =>
                {
                    connects++;
                    peer = p;
                    if (refuse) p.Disconnect();
                };

                var statistics = new GameplayTechnicalStatisticsCollector(new FpsCounter(0.1f));
                IGameplayConnection connection = new GameplayServerConnection(new ListenerFactory(), statistics);
                var connectService = new GameplayConnectService(connection, new NoAsync(), new Account(),
                    new RuleBookService(), new DeflateStreamProvider(), 10f, new NoFunnel());
                var matchInfo = new MatchInfo {ServerAddress = "127.0.0.1:" + server.Port, ApplicationName = "match"};
                var journal = new List<string>();
                // The screens of the match scene, as its installers bind them, with the services the project gives them.
                var scene = new DiContainer();
                scene.Bind<SoundsConfig>().FromScriptableObjectResource("SoundsConfig").AsSingle();
                scene.Bind<ISoundManager>().To<SoundManager>().AsSingle();
                scene.Bind<LocalizationConfig>().FromScriptableObjectResource("LocalizationConfig").AsSingle();
                scene.BindInterfacesTo<LocalizationService>().AsSingle();
                ReconnectingScreenInstaller.Install(scene);
                DisconnectedScreenInstaller.Install(scene);
                scene.Bind<ILeaveGameplayAction>().To<NoLeave>().AsSingle();

                // The 2 given to the reconnecting state is the number of refused connects expected
                // after the first one, which is how the count reaches 3.
                IFiniteStateMachine machine = new BaseFiniteStateMachine(new List<IState>
                {
                    new InitGameLoopState(connection, new LoopNeverReady(), new AppStates()),
                    new ReconnectingToGameServerState(connection, connectService, 2, matchInfo,
                        new Journal(journal, "show reconnecting", scene.Resolve<IStartReconnectingToGameServerAction>().Dispatch),
                        new Journal(journal, "hide reconnecting", scene.Resolve<IStopReconnectingToGameServerAction>().Dispatch)),
                    new DisconnectedState(new Journal(journal, "show disconnected", scene.Resolve<IDisconnectedFromGameServerAction>().Dispatch), statistics)
                });

                // During this phase the machine is not updated: only the server and the
                // connection's traffic are pumped until exactly one connect has opened.
                connection.Connect(matchInfo.ServerAddress, matchInfo.ApplicationName);
                Run(server, machine, () => peer != null && connection.IsOpen && connects == 1, connection);
                // The game-loop state is entered only once the connection is open.
                machine.SetState<InitGameLoopState>();

                // Refuse is set before the drop so that every reconnect attempt the states make is
                // turned away.
                refuse = true;
                peer.Disconnect();
                // With a null pump, Run updates the machine each round instead of moving the
                // connection's traffic itself.
                Run(server, machine, () => machine.CurrentState is DisconnectedState, null);

                Assert.Equal(new[]
                {
                    "show reconnecting", "screens: ReconnectingToGameServerScreen",
                    "hide reconnecting", "screens: ",
                    "show disconnected", "screens: DisconnectedFromGameServerScreen"
                }, journal);
                // The first connect, then one per allowed attempt.
                Assert.Equal(3, connects);
                // The machine ends with the connection closed, not just in the disconnected state.
                Assert.False(connection.IsOpen);
            }
        }

        /// <summary>
        /// Polls for at most 5000 ms. Each round services the server, then either pumps the given
        /// connection or updates the machine. If the condition still fails at the end, the
        /// assertion reports "timed out".
        /// </summary>
        private static void Run(PhotonServer server, IFiniteStateMachine machine, Func<bool> until, IGameplayConnection pump)
        {
            var clock = Stopwatch.StartNew();
            while (!until() && clock.ElapsedMilliseconds < 5000)
            {
                server.Service();
                if (pump != null)
                {
                    pump.HandleIncomingTraffic();
                    pump.SendOutgoingTraffic();
                }
                else
                {
                    // A second per update, so each wait between connect attempts ends at once.
                    machine.Update(1f);
                }
                // The short sleep gives the local sockets time between rounds without
                // busy-spinning.
                System.Threading.Thread.Sleep(2);
            }
            Assert.True(until(), "timed out");
        }
    }
}
