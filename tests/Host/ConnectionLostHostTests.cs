using System;
using System.IO;
using System.Linq;
using Aftermath.Client.Services.Network;
using Aftermath.Client.Signals.MetaNetwork;
using Aftermath.ClientConfigs;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Host
{
    /// <summary>
    /// The meta server going away under a running client, and a server that refuses the client's version, through the
    /// host program's own set-up against the stand-in meta server run in-process.
    /// </summary>
    public sealed class ConnectionLostHostTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();
        private readonly MetaConnectionConfig _config;
        private readonly float _timeout, _delay;

        public ConnectionLostHostTests()
        {
            // The game's own resources (another test may have pointed them elsewhere): the host reads this config
            // object, so the test can shorten its reconnection timings before the start.
            Application.SetDataPaths(null, null, Path.Combine(AppContext.BaseDirectory, "Resources"));
            _config = Resources.Load<MetaConnectionConfig>("Configs/MetaConnectionConfig");
            _timeout = _config._metaReconnectionTimeoutInSeconds;
            _delay = _config._metaDelayBeforeReconnectionInSeconds;
        }

        public void Dispose()
        {
            _host.Dispose();
            _config._metaReconnectionTimeoutInSeconds = _timeout;
            _config._metaDelayBeforeReconnectionInSeconds = _delay;
        }

        [Fact]
        public void ServerStoppedAtTheMainWindowShowsConnectionLostAndReloadingWithTheServerBackReturnsToTheMainWindow()
        {
            // The client tries to reconnect for the configured time before it gives up; shortened for the test.
            _config._metaReconnectionTimeoutInSeconds = 1.5f;
            _config._metaDelayBeforeReconnectionInSeconds = 0.25f;
            bool stopped = false, restarted = false;
            var output = new StringWriter();
            var screen = _host.Run(output, HostSession.FirstStartThen("1 ConnectionLostScreen.OnReloadApp"), s =>
            {
                if (!stopped && s.Open.Contains("MainWindow"))
                {
                    stopped = true;
                    _host.Server.Dispose();
                }
                else if (stopped && !restarted && s.Open.Contains("ConnectionLostScreen"))
                {
                    restarted = true;
                    _host.RestartServer();
                }
                else return restarted && s.Opened.Count(w => w == "MainWindow") == 2;
                return false;
            }, 1500);

            Assert.True(restarted, "no connection-lost window; opened: " + string.Join(", ", screen.Opened));
            // After the main window: the connection-lost window, then its reload starts the game again from the
            // splash, which signs in to the server that is back (the same account: no first start) to the main window.
            var afterMain = screen.Opened.Skip(screen.Opened.IndexOf("MainWindow") + 1).ToList();
            Assert.Equal(new[] { "ConnectionLostScreen", "SplashWindow", "LoaderWindow", "MainWindow" }, afterMain);
            Assert.Equal(new[] { "MainWindow" }, screen.Open);
            Assert.Contains("PlayerName=\"Tester\"", output.ToString().Substring(output.ToString().LastIndexOf("open  MainWindow")));
            Assert.False(ProjectContext.Instance.Container.Resolve<IMetaNetworkService>().IsServiceDown);
        }

        [Fact]
        public void ServerBackWithinTheReconnectionTimeSignsInAgainWithoutTheConnectionLostWindow()
        {
            _config._metaReconnectionTimeoutInSeconds = 20f;
            _config._metaDelayBeforeReconnectionInSeconds = 0.25f;
            int stoppedAt = -1, restartedAt = -1, downs = 0;
            bool wentDown = false, cameBack = false;
            var output = new StringWriter();
            var screen = _host.Run(output, HostSession.FirstStart, s =>
            {
                var meta = ProjectContext.Instance.Container.Resolve<IMetaNetworkService>();
                if (stoppedAt < 0 && s.Open.Contains("MainWindow"))
                {
                    stoppedAt = s.Frames;
                    // Each connection that drops or fails to open reports the meta connection down once.
                    ProjectContext.Instance.Container.Resolve<IOnMetaConnectionDownEvent>().AddListener(() => downs++);
                    _host.Server.Dispose();
                }
                else if (stoppedAt >= 0 && restartedAt < 0)
                {
                    wentDown |= meta.IsServiceDown;
                    if (s.Frames == stoppedAt + 60)
                    {
                        restartedAt = s.Frames;
                        _host.RestartServer();
                    }
                }
                else if (restartedAt >= 0 && !meta.IsServiceDown) cameBack = true;
                return cameBack;
            }, 1500);

            Assert.True(wentDown, "the meta service was not marked down when the server stopped");
            Assert.True(cameBack, "the client did not sign in again; opened: " + string.Join(", ", screen.Opened));
            Assert.DoesNotContain("ConnectionLostScreen", screen.Opened);
            Assert.Equal(new[] { "MainWindow" }, screen.Open);
            // While the server is away (1 s), the attempts after the first wait the configured delay (0.25 s) each.
            Assert.InRange(downs, 2, 7);
            // Signed in again with the install token it holds: the server made no second account.
            Assert.Single(_host.Server.State.Accounts);
        }

        [Fact]
        public void ServerRefusingTheClientVersionShowsTheUnsupportedVersionScreenThatLeadsToTheStore()
        {
            _host.Server.State.MinClientVersion = "99.0";
            Application.OpenedUrls.Clear();
            var output = new StringWriter();
            // The screen's one button opens the store page of the config.
            var screen = _host.Run(output, new[] { "1 UnsupportedClientVersionScreen.GoToStore" }, s => Application.OpenedUrls.Count > 0, 1500);

            Assert.Equal(new[] { "SplashWindow", "LoaderWindow", "UnsupportedClientVersionScreen" }, screen.Opened);
            // The loader goes; the splash under it stays (only the way on to the menu closes it).
            Assert.Equal(new[] { "SplashWindow", "UnsupportedClientVersionScreen" }, screen.Open);
            Assert.Empty(_host.Server.State.Accounts);
            Assert.True(ProjectContext.Instance.Container.Resolve<IMetaNetworkService>().IsServiceDown);
            Assert.Equal(new[] { Resources.Load<PublishStoreConfig>("PublishStoreConfig").AppStoreLink }, Application.OpenedUrls);
        }

        [Fact]
        public void AppSentToTheBackgroundAtTheSplashConnectsOnceItComesBack()
        {
            int pausedAt = -1;
            var screen = _host.Run(new StringWriter(), new string[0], s =>
            {
                if (pausedAt < 0 && s.Open.Contains("SplashWindow"))
                {
                    pausedAt = s.Frames;
                    EngineLoop.Broadcast("OnApplicationPause", true);
                }
                else if (pausedAt >= 0 && s.Frames == pausedAt + 60)
                {
                    EngineLoop.Broadcast("OnApplicationPause", false);
                }
                return false;
            }, 900, until: "CharacterSelectionWindow");

            Assert.Equal(new[] { "SplashWindow", "LoaderWindow", "CharacterSelectionWindow" }, screen.Opened);
            Assert.Single(_host.Server.State.Accounts);
        }
    }
}
