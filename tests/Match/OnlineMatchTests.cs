using System;
using System.Diagnostics;
using System.IO;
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

        private readonly GameServerHost _server;

        public OnlineMatchTests()
        {
            EngineLoop.Reset();
            SceneManager.Clear();
            Application.SetDataPaths(Path.Combine(Path.GetTempPath(), "online-match-" + Path.GetRandomFileName()), null,
                Path.Combine(AppContext.BaseDirectory, "Resources"));
            _server = new GameServerHost(0, new GameServerOptions { DurationSeconds = 3 });
            _server.Start();
        }

        public void Dispose()
        {
            SceneManager.Clear();
            EngineLoop.Reset();
            _server.Dispose();
        }

        private static bool Pump(Func<bool> done, int seconds)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                EngineLoop.Frame();
                System.Threading.Thread.Sleep(5);
            }
            return done();
        }

        [Fact]
        public void TheClientJoinsPlaysByItsInputAndSeesTheMatchEnd()
        {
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
            MatchRoom room = null;
            _server.MatchStarted += r => room = r;

            SceneManager.LoadScene("Map01");
            var container = context.Container;
            var machine = container.Resolve<IFiniteStateMachine>();
            Assert.True(Pump(() => machine.CurrentState is InGameplayState, 10), "in state " + machine.CurrentState);

            // The game server made the match for this player's game: it, and five bots.
            Assert.NotNull(room);
            Assert.Equal("game-1", room.GameId);
            Assert.Equal(Account, room.AccountId);
            var avatar = container.Resolve<IPlayerAvatarIdService>().Get();
            Assert.Equal(Account, container.Resolve<IRuleBookService>().Get().Client[avatar].AccountName);

            // The stick pushes right: the server moves the avatar, as the states it sends show.
            var states = container.Resolve<IGameStateDataBuffer>();
            Func<Volatile.Vector2?> position = () => states.GetLast()?.GameState?.WorldState.Transform[avatar]?.Position;
            Assert.True(Pump(() => position() != null, 5), "no avatar in the server's states");
            var start = position().Value;
            container.Resolve<InputData>().MoveDirection = new Vector2(1f, 0f);
            Assert.True(Pump(() => position().Value.x - start.x > 2f, 10),
                "avatar stayed at " + start.x + " (now " + position().Value.x + ")");

            // The match ends on the server (3 s after the countdown); the client receives the result.
            Assert.True(Pump(() => states.GetLast().GameState.WorldState.MatchResult[1] != null, 20), "no match result");
        }
    }
}
