using System;
using System.IO;
using System.Linq;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.Services;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Host
{
    /// <summary>
    /// The settings window opened from the main window, through the host program's own set-up, against the stand-in
    /// meta server run in-process: what each setting changes, and that it holds after the game starts again.
    /// </summary>
    public sealed class SettingsHostTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();

        public void Dispose()
        {
            _host.Dispose();
        }

        private static string LastShown(StringWriter output, string window)
        {
            var lines = output.ToString().Split('\n').Where(l => l.Contains("open  " + window + " ") || l.Contains("shows " + window + " "));
            return lines.LastOrDefault() ?? "";
        }

        [Fact]
        public void SettingsChangedInTheWindowHoldInTheSoundGraphicsAndStorageAndAfterARestart()
        {
            var output = new StringWriter();
            var screen = _host.Run(output, HostSession.FirstStartThen(
                "1 MainWindow.ShowMetaSettingsWindow",
                "1 MetaGameSettingsWindow.OnStaticClick",
                "1 MetaGameSettingsWindow.MusicSelectedOption=0",
                "1 MetaGameSettingsWindow.SfxSelectedOption=0",
                "1 MetaGameSettingsWindow.GraphicsQualitySelectedOption=2",
                "1 MetaGameSettingsWindow.HintsEnabledOption=0",
                "1 MetaGameSettingsWindow.HideSettings"), s => s.Opened.Contains("MetaGameSettingsWindow") && !s.Open.Contains("MetaGameSettingsWindow"),
                local: false);

            Assert.Contains("MetaGameSettingsWindow", screen.Opened);
            Assert.Equal(new[] { "MainWindow" }, screen.Open);
            // The window opened with the defaults (dynamic joystick, music and sound on) and showed each change.
            Assert.Contains("open  MetaGameSettingsWindow", output.ToString());
            var opened = output.ToString().Split('\n').First(l => l.Contains("open  MetaGameSettingsWindow"));
            Assert.Contains("IsDynamic=True", opened);
            Assert.Contains("MusicSelectedOption=1, SfxSelectedOption=1", opened);
            // The hints change tells no one (ChangeShowingHintsCommand dispatches nothing): the open window keeps
            // showing hints on until it is filled again.
            var shown = LastShown(output, "MetaGameSettingsWindow");
            Assert.Contains("IsDynamic=False", shown);
            Assert.Contains("MusicSelectedOption=0, SfxSelectedOption=0, GraphicsQualitySelectedOption=2, HintsEnabledOption=1", shown);

            // What the settings feed: the shared model, the sound buses and the graphics quality store.
            var project = ProjectContext.Instance.Container;
            var settings = project.Resolve<GameplaySettingsModel>();
            Assert.Equal(JoystickType.Static, settings.JoystickType);
            Assert.False(settings.MusicEnabled);
            Assert.False(settings.SfxEnabled);
            Assert.False(settings.HintsEnabled);
            Assert.Equal(2, settings.CurrentGraphicsPreset);
            var sound = project.Resolve<ISoundManager>();
            Assert.Equal(0f, sound.MusicVolume);
            Assert.Equal(0f, sound.SfxVolume);
            Assert.Equal(0f, sound.VoiceVolume);
            Assert.Equal(2, project.Resolve<GraphicsQualityDb>().QualityPresetIndex);

            // The game starts again on the same data folder: no first start, and the settings window shows what was
            // chosen; the start applies the stored sound settings to the buses.
            EngineLoop.Reset();
            output = new StringWriter();
            screen = _host.Run(output, new[] { "1 MainWindow.ShowMetaSettingsWindow" }, s => s.Open.Contains("MetaGameSettingsWindow"), local: false);

            Assert.DoesNotContain("CharacterSelectionWindow", screen.Opened);
            Assert.Contains("MetaGameSettingsWindow", screen.Open);
            shown = LastShown(output, "MetaGameSettingsWindow");
            Assert.Contains("IsDynamic=False", shown);
            Assert.Contains("MusicSelectedOption=0, SfxSelectedOption=0, GraphicsQualitySelectedOption=2, HintsEnabledOption=0", shown);
            project = ProjectContext.Instance.Container;
            Assert.Equal(0f, project.Resolve<ISoundManager>().MusicVolume);
            Assert.Equal(0f, project.Resolve<ISoundManager>().SfxVolume);
            Assert.Equal(2, project.Resolve<GraphicsQualityDb>().QualityPresetIndex);
        }

        [Fact]
        public void SigningInFromTheSettingsFirstTellsThereIsNoPlatformAccountThenRestartsSignedIn()
        {
            var output = new StringWriter();
            var screen = _host.Run(output, HostSession.FirstStartThen(
                "1 MainWindow.ShowMetaSettingsWindow",
                "1 MetaGameSettingsWindow.ConnectToNativeSocialNetwork",
                "1 NativeSocialNetworkUnavaliableWindow.Close",
                "1 MetaGameSettingsWindow.ConnectToNativeSocialNetwork",
                "1 MainWindow.ShowMetaSettingsWindow"), s =>
            {
                // The device has no platform account until the player adds one while the message is up.
                if (s.Open.Contains("NativeSocialNetworkUnavaliableWindow")) PS.Auth.Auth.SetAvailableUser(new PS.Auth.LocalUser("g-1", "Gamer", "id-token"));
                return s.Opened.Count(w => w == "MetaGameSettingsWindow") == 2;
            }, local: false);

            // No account: the settings say so in their own window, and the player stays signed out.
            var text = output.ToString();
            Assert.Contains("open  NativeSocialNetworkUnavaliableWindow {IsGc=False, IsGpgs=True}", text);
            // Signed in, the game starts again from the splash (the same account: no first start), and the settings
            // show the platform account.
            var afterSignIn = screen.Opened.Skip(screen.Opened.IndexOf("NativeSocialNetworkUnavaliableWindow") + 1).ToList();
            Assert.Equal(new[] { "SplashWindow", "LoaderWindow", "MainWindow", "MetaGameSettingsWindow" }, afterSignIn);
            var first = text.Split('\n').First(l => l.Contains("open  MetaGameSettingsWindow"));
            Assert.Contains("IsSignedInSocialNetwork=False, PlayerName=-", first);
            var shown = LastShown(output, "MetaGameSettingsWindow");
            Assert.Contains("ConnectSocialNetworkLocalizationKey=\"Connect\", ConnectedSocialNetworkLocalizationKey=\"Connected\"", shown);
            Assert.Contains("IsSignedInSocialNetwork=True, PlayerName=\"Gamer\"", shown);
            Assert.Single(_host.Server.State.Accounts);
        }

        [Fact]
        public void TheJoystickChosenInTheMenuIsTheMatchHudsAndTheMatchSettingsChangeIt()
        {
            var output = new StringWriter();
            var screen = _host.Run(output, HostSession.FirstStartThen(
                "1 MainWindow.ShowMetaSettingsWindow",
                "1 MetaGameSettingsWindow.OnStaticClick",
                "1 MetaGameSettingsWindow.HideSettings",
                "1 MainWindow.FindMatch",
                "1 HudScreen.ShowSettings",
                "1 GameplaySettingsWindow.OnDynamicClick",
                "1 GameplaySettingsWindow.HideSettings"), s => s.Opened.Contains("GameplaySettingsWindow") && !s.Open.Contains("GameplaySettingsWindow"),
                local: true);

            var text = output.ToString();
            // The match's HUD starts with the static joystick chosen in the menu, and so does the match's settings window.
            Assert.Contains("IsJoysticDynamic=False", text.Split('\n').First(l => l.Contains("open  HudScreen")));
            Assert.Contains("IsDynamic=False", text.Split('\n').First(l => l.Contains("open  GameplaySettingsWindow")));
            // Choosing the dynamic one there switches the HUD's joystick at once, and the choice is stored.
            Assert.Contains("IsJoysticDynamic=True", LastShown(output, "HudScreen"));
            Assert.Contains("IsDynamic=True", LastShown(output, "GameplaySettingsWindow"));
            Assert.Contains("HudScreen", screen.Open);
            Assert.Equal(JoystickType.Dynamic, ProjectContext.Instance.Container.Resolve<GameplaySettingsModel>().JoystickType);
        }
    }
}
