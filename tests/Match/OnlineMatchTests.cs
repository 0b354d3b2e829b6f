using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Aftermath.Client.Analytics;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Debug;
using Aftermath.Client.GamePlay.Packing;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.Client.Core.StateMachine;
using Aftermath.Client.Di.Installers.Match;
using Aftermath.Client.Di.Installers.Match.PresentationInstallers;
using Aftermath.Client.Di.Installers.Match.UiInstallers;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.GamePlay.StateMachine;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Models;
using Aftermath.Client.Services;
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils.StateMachine;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests.Match
{
    /// <summary>
    /// An online match against the stand-in game server run in-process on a free port: the match scene's
    /// core installers (as MatchInstaller installs them) under the project context, the match info as the meta
    /// server's MatchedToGame fills it.
    /// </summary>
    [Collection("Engine")]
    public sealed class OnlineMatchTests : IDisposable
    {
        private const string Account = "online-player";

        /// <summary>MatchInstaller's installers but the presenters of the world's objects (they wait for their view prefabs).</summary>
        public sealed class MatchCoreInstaller : MonoInstaller<MatchCoreInstaller>
        {
            public override void InstallBindings()
            {
                var config = Resources.Load<MatchConfig>("MatchConfig");
                StartMatchInstaller.Install(Container, config.AuthorizationTimeout);
                GamePlayInstaller.Install(Container, new GamePlayInstaller.Parameters
                {
                    BufferSize = config.ServerStatesBufferSize,
                    HistorySize = config.GameHistorySize,
                    ConnectingAttemps = config.ConnectingAttemps,
                    MatchEndTime = config.MatchEndedShownTime,
                    InitialBufferSize = config.InitialStatesCount,
                    TimeToForceDisconnectWhenSkips = config.TimeToForceDisconnectWhenSkips,
                    TimeToForceDisconnectWhenHighLatency = config.TimeToForceDisconnectWhenHighLatency,
                });
                Container.Install<PredictionInstaller>();
                // As PresentersInstaller binds the scene's camera rig.
                Container.Bind<CameraController>().FromComponentInHierarchy().AsSingle();
                // From PresentersInstaller: the parts the match's states, HUD and hints read.
                Container.Install<GrenadePresenterInstaller>();
                Container.Install<ScoringInstaller>();
                Container.Install<BadNetworkInstaller>();
                Container.Install<GameHintsInstaller>();
                HudInstaller.Install(Container, config.LeaveMatchScene);
                Container.Install<MatchStatisticsScreenInstaller>();
                Container.Install<ReconnectingScreenInstaller>();
                Container.Install<DisconnectedScreenInstaller>();
                Container.Install<MatchEndedScreenInstaller>();
                Container.Install<GameplaySettingsInstaller>();
                Container.Install<TechnicalStatisticsInstaller>();
            }

            public override void Start()
            {
                Container.Resolve<IStartMatchAction>().Dispatch();
            }
        }

        private GameServerHost _server;
        private MatchRoom _room;

        public OnlineMatchTests()
        {
            EngineLoop.Reset();
            SceneManager.Clear();
            Application.SetDataPaths(Path.Combine(Path.GetTempPath(), "online-match-" + Path.GetRandomFileName()), null,
                Path.Combine(AppContext.BaseDirectory, "Resources"));
        }

        public void Dispose()
        {
            SceneManager.Clear();
            EngineLoop.Reset();
            if (_server != null) _server.Dispose();
        }

        private static bool Pump(Func<bool> done, int seconds, Action each = null)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                EngineLoop.Frame();
                if (each != null) each();
                System.Threading.Thread.Sleep(5);
            }
            return done();
        }

        /// <summary>
        /// Loads the match scene for game-1 on the stand-in server, as a found match does, and plays until
        /// InGameplayState; returns the scene's container.
        /// </summary>
        private DiContainer JoinMatch(int durationSeconds)
        {
            _server = new GameServerHost(0, new GameServerOptions { DurationSeconds = durationSeconds });
            _server.Start();
            var project = ProjectContext.Instance.Container;
            project.Resolve<IAccountIdService>().Set(Account, false);
            project.Bind<MatchInfo>().FromInstance(new MatchInfo
            {
                ServerAddress = _server.Address, ApplicationName = "game-1", MapName = "Map01", TeamSize = 3
            });
            SceneContext context = null;
            SceneManager.RegisterScene("Map01", () =>
            {
                var go = new GameObject("SceneContext");
                context = go.AddComponent<SceneContext>();
                go.AddComponent<MatchCoreInstaller>();
                new GameObject("CameraRig").AddComponent<CameraController>();
            });
            _server.MatchStarted += r => _room = r;

            SceneManager.LoadScene("Map01");
            var machine = context.Container.Resolve<IFiniteStateMachine>();
            Assert.True(Pump(() => machine.CurrentState is InGameplayState, 10), "in state " + machine.CurrentState);
            return context.Container;
        }

        [Fact]
        public void TheClientJoinsPlaysByItsInputAndSeesTheMatchEnd()
        {
            var container = JoinMatch(6);

            // The game server made the match for this player's game: it, and five bots.
            Assert.NotNull(_room);
            Assert.Equal("game-1", _room.GameId);
            Assert.Equal(Account, _room.AccountId);
            var rules = container.Resolve<IRuleBookService>().Get();
            var avatar = container.Resolve<IPlayerAvatarIdService>().Get();
            Assert.Equal(Account, rules.Client[avatar].AccountName);
            Assert.Equal(5, rules.Client.Count(c => c.Value.IsBot));

            // The stick pushes right: the server moves the avatar, as the states it sends show.
            var states = container.Resolve<IGameStateDataBuffer>();
            Func<Volatile.Vector2?> position = () => states.GetLast()?.GameState?.WorldState.Transform[avatar]?.Position;
            Assert.True(Pump(() => position() != null, 5), "no avatar in the server's states");
            var start = position().Value;
            container.Resolve<InputData>().MoveDirection = new Vector2(1f, 0f);
            // The client predicts its avatar ahead of the server's states, by the same input.
            var local = container.Resolve<ILocalGameStateService>();
            Func<Volatile.Vector2?> predicted = () => local.Get()?.ProcessedState?.WorldState.Transform[avatar]?.Position;
            Assert.True(Pump(() => position().Value.x - start.x > 2f && predicted()?.x - start.x > 2f, 10),
                "avatar stayed at " + start.x + " (now " + position().Value.x + ", predicted " + predicted()?.x + ")");
            Assert.True(local.Get().ProcessedState.Time > states.GetLast().GameState.Time);

            // The match ends on the server (6 s after the 1 s countdown); the client receives the result.
            Assert.True(Pump(() => states.GetLast().GameState.WorldState.MatchResult[1] != null, 20), "no match result");
        }

        [Fact]
        public void AnotherSessionOfTheAccountTakesThePlayersPlaceAndTheClientComesBack()
        {
            var container = JoinMatch(60);
            var machine = container.Resolve<IFiniteStateMachine>();
            var project = ProjectContext.Instance.Container;

            // A second session of the same account joins the game: the server drops the first one.
            IGameplayConnection other = new GameplayServerConnection(container.Resolve<IFactory<PhotonPeerListener>>(),
                new GameplayTechnicalStatisticsCollector(new FpsCounter(0.1f)));
            var otherService = new GameplayConnectService(other, project.Resolve<IAsyncProcessor>(),
                project.Resolve<IAccountIdService>(), new RuleBookService(), new DeflateStreamProvider(), 10f,
                project.Resolve<IMatchMakerFunnelCollector>());
            var otherLost = 0;
            other.OnDisconnect += () => otherLost++;
            Action pumpOther = () =>
            {
                other.HandleIncomingTraffic();
                other.SendOutgoingTraffic();
            };
            otherService.Connect(_server.Address, "game-1");
            Assert.True(Pump(() => machine.CurrentState is ReconnectingToGameServerState, 10, pumpOther),
                "in state " + machine.CurrentState);

            // The client reconnects and takes its place back; the other session is dropped in turn.
            Assert.True(Pump(() => machine.CurrentState is InGameplayState && otherLost > 0, 15, pumpOther),
                "in state " + machine.CurrentState + ", other session lost " + otherLost);
            other.Dispose();
        }
    }
}
