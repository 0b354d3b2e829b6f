/*
 * Wires the player-name flow into the container. A missing-name signal opens the name window. A
 * confirmation signal carrying the chosen string runs the confirm command. An invalid-name signal
 * carrying a collection of strings is routed to the window's OnInvalidPlayerName handler, and
 * session updates reach the same window through UpdatePlayerNameSignal. Signal bindings and the
 * window's view-model binding are split into two nested installers, which InstallBindings runs in
 * turn.
 */
using System.Collections.Generic;
using Aftermath.Client.Commands;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals;
using ViewUpdateSignals = Aftermath.Client.Signals.ViewUpdateSignals;
using JetBrains.Annotations;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    public sealed class PlayerNameChoosingInstaller: Installer<PlayerNameChoosingInstaller>
    {
        [UsedImplicitly]
        private sealed class SignalsInstaller: Installer<SignalsInstaller>
        {
            public override void InstallBindings()
            {
                // PlayerNameMissedSignal is declared with its IView payload in StartupInstaller;
                // only its command binding is made here.
                Container.BindSignalToCommand<PlayerNameMissedSignal, OpenPlayerNameChoosingWindowCommand, IView>();
                Container.DeclareSignalWithInterfaces<ViewUpdateSignals.UpdatePlayerNameSignal, SessionModel>();
                Container.BindSignalToUpdateModel<ViewUpdateSignals.UpdatePlayerNameSignal, PlayerNameChoosingWindow, SessionModel>();

                Container.DeclareSignalWithInterfaces<PlayerNameConfirmationSignal, string>();
                Container.BindSignalToCommand<PlayerNameConfirmationSignal, ConfirmPlayerNameCommand, string>();
                Container.DeclareSignalWithInterfaces<InvalidPlayerNameSignal, ICollection<string>>();
                Container.BindSignalToMethod<InvalidPlayerNameSignal, PlayerNameChoosingWindow, ICollection<string>>(x => x.OnInvalidPlayerName);
            }
        }

        [UsedImplicitly]
        private sealed class PresentationInstaller: Installer<PresentationInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindViewModel<PlayerNameChoosingWindow>();
            }
        }

        public override void InstallBindings()
        {
            SignalsInstaller.Install(Container);
            PresentationInstaller.Install(Container);
        }
    }
}
