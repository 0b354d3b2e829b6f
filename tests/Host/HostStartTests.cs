using System;
using System.IO;
using System.Reflection;
using Aftermath.ClientConfigs;
using UnityEngine;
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
        private readonly HostSession _host = new HostSession();

        public void Dispose()
        {
            _host.Dispose();
        }

        [Fact]
        public void FirstStartReachesTheMainWindowAndMatchmakingFindsAMatch()
        {
            var output = new StringWriter();
            var screen = _host.Run(output, HostSession.FirstStartThen("1 MainWindow.FindMatch"), null, until: "MatchFoundScreen");

            // The prelauncher shows the splash and loads the launcher scene; its startup shows the loader once the
            // localization tables are read, and connects to the meta server.
            Assert.Contains("meta " + _host.Server.Endpoint, output.ToString());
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

        [Fact]
        public void ALanguageTheTablesLackStillLeadsFromTheSplashToTheFirstStart()
        {
            // The host's own localization config object, asking for a language no shipped table holds: the launch fails.
            Application.SetDataPaths(null, null, Path.Combine(AppContext.BaseDirectory, "Resources"));
            var config = Resources.Load<LocalizationConfig>("LocalizationConfig");
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var defaultLanguage = typeof(LocalizationConfig).GetField("_defaultLanguage", flags);
            var supportedLanguages = typeof(LocalizationConfig).GetField("_supportedLanguages", flags);
            var shipped = new[] { defaultLanguage.GetValue(config), supportedLanguages.GetValue(config) };
            defaultLanguage.SetValue(config, "xx");
            supportedLanguages.SetValue(config, new[] { "xx" });
            try
            {
                var screen = _host.Run(new StringWriter(), new string[0], null, 600, until: "CharacterSelectionWindow");

                // The keys stand for the missing texts; the loader and the sign-in follow as after a launch that worked.
                Assert.Equal(new[] { "SplashWindow", "LoaderWindow", "CharacterSelectionWindow" }, screen.Opened);
            }
            finally
            {
                defaultLanguage.SetValue(config, shipped[0]);
                supportedLanguages.SetValue(config, shipped[1]);
            }
        }
    }
}
