/*
 * Declares the signal for a finished match, links it to the command that shows the match-ended
 * screen, and binds that screen's view model.
 */
using Aftermath.Client.GamePlay.Commands;
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.Client.GamePlay.Signals;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.UiInstallers
{
    public sealed class MatchEndedScreenInstaller : Installer<MatchEndedScreenInstaller>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignalWithInterfaces<MatchFinishedSignal>();
            Container.BindSignalToCommand<MatchFinishedSignal, ShowMatchEndedScreenCommand>();
            Container.BindViewModel<MatchEndedScreen>();
        }
    }
}
