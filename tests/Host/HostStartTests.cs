using System;
using System.IO;
using MetaServer;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests.Host
{
    /// <summary>
    /// The start through the host program's own set-up, against the stand-in meta server run in-process.
    /// </summary>
    public sealed class HostStartTests : IDisposable
    {
        private readonly MetaServerHost _server = new MetaServerHost(0, 7777, BalanceData.LoadDefault());
        private readonly string _data = Path.Combine(Path.GetTempPath(), "host-start-" + Guid.NewGuid().ToString("N"));

        public HostStartTests()
        {
            _server.Start();
        }

        public void Dispose()
        {
            _server.Dispose();
            UnityEngine.EngineLoop.Reset();
            if (Directory.Exists(_data)) Directory.Delete(_data, true);
        }

        [Fact]
        public void FirstStartReachesTheMainWindowAndMatchmakingFindsAMatch()
        {
            var output = new StringWriter();
            Directory.CreateDirectory(_data);
            var input = Path.Combine(_data, "first-start.txt");
            File.WriteAllLines(input, new[]
            {
                "1 CharacterSelectionWindow.Confirm",
                "1 PlayerNameChoosingWindow.PlayerName=Tester",
                "1 PlayerNameChoosingWindow.OnTextChanged",
                "1 PlayerNameChoosingWindow.ConfirmPlayerName",
                "1 MainWindow.FindMatch"
            });
            var screen = global::Host.Program.Run(new global::Host.Program.Options
            {
                Meta = _server.Endpoint,
                Frames = 1200,
                Until = "MatchFoundScreen",
                InputFile = input,
                DataFolder = _data
            }, output);

            // The prelauncher shows the splash and loads the launcher scene; its startup shows the loader once the
            // localization tables are read, and connects to the meta server.
            Assert.Contains("meta " + _server.Endpoint, output.ToString());
            Assert.True(ProjectContext.HasInstance, "no project context from the ProjectContext prefab");
            Assert.Equal("Map01", SceneManager.GetActiveScene().name); // the match found loads the match scene
            Assert.Equal("SplashWindow", screen.Opened[0]);
            Assert.Contains("LoaderWindow", screen.Opened);
            // A first start chooses a character and a name, then the main window shows the player.
            // Then the main window's FindMatch goes through matchmaking to the match found screen.
            Assert.Equal(new[] { "CharacterSelectionWindow", "PlayerNameChoosingWindow", "MainWindow", "MatchmakingWindow", "MatchFoundScreen" },
                screen.Opened.GetRange(screen.Opened.Count - 5, 5));
            Assert.Contains("PlayerName=\"Tester\"", output.ToString().Substring(output.ToString().LastIndexOf("open  MainWindow")));
        }
    }
}
