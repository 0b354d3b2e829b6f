/*
 * Brings up a fresh MenuServer per test and signs in. It then builds a scene container holding the
 * player-name window, confirms an empty name and checks the window's validation flags once the
 * server's answer arrives. It also checks that no sign-in signal fired along the way.
 */
using System;
using System.IO;
using System.Reflection;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Di;
using Aftermath.Client.Di.Installers.Meta;
using Aftermath.Client.Di.Installers.Project;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Crashlytics;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Services.Network;
using Aftermath.Client.Signals;
using Aftermath.ClientConfigs;
using MetaServer;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Menu
{
    /// <summary>
    /// The player name job against the stand-in meta server: the window's confirm goes through
    /// PlayerNameConfirmationSignal and ConfirmPlayerNameCommand to the account service; an empty
    /// name comes back invalid and the window shows it as too short.
    /// </summary>
    [Collection("Engine")]
    public sealed class PlayerNameTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own server, which Dispose
        /// below shuts down.
        /// </summary>
        private readonly MenuServer _server = new MenuServer();

        public void Dispose()
        {
            _server.Dispose();
        }

        [Fact]
        public void AnEmptyNameComesBackInvalidAndTheWindowSaysItIsTooShort()
        {
            var project = _server.SignedInProject();

            var scene = new DiContainer(project);
            scene.DeclareSignalWithInterfaces<PlayerNameMissedSignal, Aftermath.Client.Core.Presentation.IView>();
            scene.DeclareSignalWithInterfaces<SignedInSignal, Aftermath.Client.Core.Presentation.IView>();
            // Counts sign-in signals. A rejected name must leave the count at zero, as checked at
            // the end.
            var signedIn = 0;
            scene.Resolve<ISignedInEvent>().AddListener(view => signedIn++);
            scene.BindViewModel<LoaderWindow>();
            PlayerNameChoosingInstaller.Install(scene);

            var window = scene.Resolve<PlayerNameChoosingWindow>();
            window.PlayerName = "";
            var changed = 0;
            // Subscribed after PlayerName is set, so only changes caused by the confirm and its
            // answer are counted.
            window.PropertyChanged += (sender, args) => changed++;
            window.ConfirmPlayerName();

            // Any property change ends the wait, and the flag checks that follow assume the answer
            // has been applied by then.
            Assert.True(MenuServer.Pump(() => changed > 0), "the window heard nothing back");
            Assert.True(window.PlayerNameTooShort);
            Assert.False(window.PlayerNameTooLong || window.PlayerNameNotUnique || window.PlayerNameContainsNotAllowableCharacters);
            Assert.Equal(0, signedIn);
        }
    }
}
