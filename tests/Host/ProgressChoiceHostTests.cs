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
    /// The choice between two accounts (ProgressSavingWindow): the device's account and the one linked to the platform
    /// user differ when the player signs in with the platform from the settings, through the host program's own set-up
    /// against the stand-in meta server run in-process.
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
            var gamer = new PS.Auth.LocalUser("g-7", "Gamer", "g-7-token");
            // An earlier install, signed in with the platform from its start: its account is the platform user's.
            PS.Auth.Auth.SetAvailableUser(gamer);
            var output = new StringWriter();
            _host.Run(output, HostSession.FirstStart.Select(t => t.Replace("Tester", "Keeper")),
                s => s.Open.Contains("MainWindow"), local: false);
            // That account's character has played since: its level tells the two accounts' characters apart.
            var keeper = _host.Server.State.Accounts.Values.Single();
            keeper.Characters[0].Level = 3;

            // This install starts with no platform account: a new account of its own, and the first start.
            EngineLoop.Reset();
            PS.Auth.Auth.SetAvailableUser(null);
            Directory.Delete(_host.Data, true);
            Directory.CreateDirectory(_host.Data);
            output = new StringWriter();
            var screen = _host.Run(output, HostSession.FirstStartThen(
                "1 MainWindow.ShowMetaSettingsWindow",
                "1 MetaGameSettingsWindow.ConnectToNativeSocialNetwork",
                "1 ProgressSavingWindow.AccountPanels[1].SelectedThisAccount"), s =>
            {
                // The player adds the platform account on the device while the settings are up.
                if (s.Open.Contains("MetaGameSettingsWindow")) PS.Auth.Auth.SetAvailableUser(gamer);
                return s.Opened.Contains("ProgressSavingWindow") && s.Open.Contains("MainWindow");
            }, local: false);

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
