/*
 * Declares a payload-free OpenComingSoonWindowSignal, hands it to OpenComingSoonWindowCommand, and
 * binds the ComingSoonWindow view model.
 */
using Aftermath.Client.Commands;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    public sealed class ComingSoonInstaller : Installer<ComingSoonInstaller>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignalWithInterfaces
                <OpenComingSoonWindowSignal>();

            // With no parameter type argument, the command receives no payload from the signal.
            Container.BindSignalToCommand
                <OpenComingSoonWindowSignal, OpenComingSoonWindowCommand>();

            Container.BindViewModel<ComingSoonWindow>();
        }
    }
}
