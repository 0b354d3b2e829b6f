/*
 * Wires connection-lost handling: MetaConnectionLostSignal runs MetaServiceUnavailableCommand, and
 * ConnectionLostScreen is bound as a view model.
 */
using Aftermath.Client.Commands;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals.ApplicationSignals;
using JetBrains.Annotations;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    public sealed class ConnectionLostInstaller : Installer<ConnectionLostInstaller>
    {
        public override void InstallBindings()
        {
            Container.Install<SignalsInstaller>();

            Container.Install<PresentationInstaller>();
        }

        [UsedImplicitly]
        private sealed class SignalsInstaller : Installer<SignalsInstaller>
        {
            public override void InstallBindings()
            {
                // The signal is not declared in this installer and carries no payload here; only
                // its command binding is added.
                Container.BindSignalToCommand
                    <MetaConnectionLostSignal, MetaServiceUnavailableCommand>();
            }
        }

        [UsedImplicitly]
        private sealed class PresentationInstaller : Installer<PresentationInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindViewModel<ConnectionLostScreen>();
            }
        }
    }
}
