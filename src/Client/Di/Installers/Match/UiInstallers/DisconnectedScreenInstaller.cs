/*
 * Declares the signal raised on losing the game server connection, links it to the command that
 * shows the disconnected screen, and binds that screen's model and view model.
 */
using Aftermath.Client.GamePlay.Commands;
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.Client.GamePlay.Signals;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.UiInstallers
{
    public class DisconnectedScreenInstaller : Installer<DisconnectedScreenInstaller>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignalWithInterfaces<DisconnectedFromGameServerSignal>();
            Container.BindSignalToCommand<DisconnectedFromGameServerSignal, ShowDisconnectedScreenCommand>();
            Container.BindModel<DisconnectedModel>();
            Container.BindViewModel<DisconnectedFromGameServerScreen>();
        }
    }
}
