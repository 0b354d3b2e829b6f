/*
 * Declares the signals for starting and stopping reconnection to the game server. Each is linked
 * to a command that shows or hides the reconnecting screen, and the screen's model and view model
 * are bound.
 */
using Aftermath.Client.GamePlay.Commands;
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.Client.GamePlay.Signals;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.UiInstallers
{
    public class ReconnectingScreenInstaller : Installer<ReconnectingScreenInstaller>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignalWithInterfaces<StartReconnectingToGameServerSignal>();
            Container.DeclareSignalWithInterfaces<StopReconnectingToGameServerSignal>();
            Container.BindSignalToCommand<StartReconnectingToGameServerSignal, ShowReconnectingScreenCommand>();
            Container.BindSignalToCommand<StopReconnectingToGameServerSignal, HideReconnectingScreenCommand>();

            Container.BindModel<ReconnectingModel>();
            Container.BindViewModel<ReconnectingToGameServerScreen>();
        }
    }
}
