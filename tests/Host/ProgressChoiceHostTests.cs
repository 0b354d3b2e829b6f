using System;
using System.IO;
using System.Linq;
using Aftermath.Client.Presentation.ViewModels.Windows.ProgressSaving;
using Aftermath.Client.Services;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Host
{
    /// <summary>
    /// The choice between two accounts (ProgressSavingWindow), from the host's start with the platform user its option
    /// names: an earlier device's first start signed in with the platform, this device's own first start without, then
    /// the settings' social sign-in there, against the stand-in meta server run in-process.
    /// </summary>
    public sealed class ProgressChoiceHostTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();

        public void Dispose()
        {
            _host.Dispose();
        }

        [Fact]
        public void SigningInWithThePlatformOfAnotherAccountOffersBothAndThePickedOneIsPlayed()
        {
            // An earlier device, signed in with the platform from its first start: its account is the platform user's.
            _host.Run(new StringWriter(), HostSession.FirstStart.Select(t => t.Replace("Tester", "Keeper")),
                s => s.Open.Contains("MainWindow"), local: false, platformUser: "g-7");
            // That account's character has played since: its level tells the two accounts' characters apart.
            var keeper = _host.Server.State.Accounts.Values.Single();
            keeper.Characters[0].Level = 3;

            // This device, with no platform user: a new account of its own, and the first start.
            EngineLoop.Reset();
            Directory.Delete(_host.Data, true);
            Directory.CreateDirectory(_host.Data);
            _host.Run(new StringWriter(), HostSession.FirstStart, s => s.Open.Contains("MainWindow"), local: false);

            // The platform user is on this device now, and the player signs in from the settings.
            EngineLoop.Reset();
            var output = new StringWriter();
            var screen = _host.Run(output, new[]
            {
                "1 MainWindow.ShowMetaSettingsWindow",
                "1 MetaGameSettingsWindow.ConnectToNativeSocialNetwork",
                "1 ProgressSavingWindow.AccountPanels[1].SelectedThisAccount"
            }, s => s.Opened.Contains("ProgressSavingWindow") && s.Open.Contains("MainWindow"), local: false, platformUser: "g-7");

            // Signed in with the platform, the game starts again and offers the device's account and the platform's.
            var text = output.ToString();
            var afterSignIn = screen.Opened.Skip(screen.Opened.IndexOf("MetaGameSettingsWindow") + 1).ToList();
            Assert.Equal(new[] { "SplashWindow", "LoaderWindow", "ProgressSavingWindow", "MainWindow" }, afterSignIn);
            var offered = text.Split('\n').Single(l => l.Contains("open  ProgressSavingWindow"));
            Assert.Contains("{Name=\"Tester\", PlatformKey=\"Device\"", offered);
            Assert.Contains("{Name=\"Keeper\", PlatformKey=\"Google Play\"", offered);
            var panels = ProjectContext.Instance.Container.Resolve<ProgressSavingWindow>().AccountPanels;
            Assert.Equal(new[] { 1, 3 }, panels.Select(p => p.Characters.Single().Level));
            // The platform's account was picked: the main window shows its player, and the device now holds that account.
            Assert.Contains("CharacterStatusViewModel={PlayerName=\"Keeper\"", text.Split('\n').Last(l => l.Contains("open  MainWindow")));
            Assert.Equal(2, _host.Server.State.Accounts.Count);
            Assert.Equal(keeper.InstallToken, ProjectContext.Instance.Container.Resolve<IInstallTokenService>().Get());
        }
    }
}
