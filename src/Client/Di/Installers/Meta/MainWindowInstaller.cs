/*
 * Sets up the main window's model, signals and view model, plus the factory for character status
 * view models. Most signals declared here carry the IView that raised them. Only the model-updated
 * signal is routed here, to MainWindow. FindMatchSignal gets its commands in MatchmakingInstaller,
 * and OnOpenedMainWindowSignal starts lobby music in MetaSoundsInstaller.
 */
using JetBrains.Annotations;
using Aftermath.Client.Commands;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.Client.Signals.MainWindow;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    public sealed class MainWindowInstaller : Installer<MainWindowInstaller>
    {
        public override void InstallBindings()
        {
            ModelInstaller.Install(Container);
            SignalsInstaller.Install(Container);
            PresentationInstaller.Install(Container);
            FactoriesInstaller.Install(Container);
        }
        
        [UsedImplicitly]
        private sealed class ModelInstaller : Installer<ModelInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindModel<MainWindowModel>();
            }
        }
        
        [UsedImplicitly]
        private sealed class SignalsInstaller : Installer<SignalsInstaller>
        {
            public override void InstallBindings()
            {
                // Declared without a payload type. MetaSoundsInstaller attaches its lobby music
                // command to this signal.
                Container.DeclareSignalWithInterfaces<OnOpenedMainWindowSignal>();
                Container.DeclareSignalWithInterfaces<ChangeCharacterSignal, Core.Presentation.IView>();
                Container.DeclareSignalWithInterfaces<MainWindowModelUpdatedSignal, MainWindowModel>();
                // Routes MainWindowModelUpdatedSignal, which carries a MainWindowModel, to the
                // MainWindow view model that PresentationInstaller binds.
                Container.BindSignalToUpdateModel<MainWindowModelUpdatedSignal, MainWindow, MainWindowModel>();
                Container.DeclareSignalWithInterfaces<OpenInventoryWindowSignal, Core.Presentation.IView>();
                Container.DeclareSignalWithInterfaces<FindMatchSignal, Core.Presentation.IView>();
                Container.DeclareSignalWithInterfaces<OpenTutorialWindowSignal, Core.Presentation.IView>();
            }
        }

        [UsedImplicitly]
        private sealed class PresentationInstaller : Installer<PresentationInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindViewModelForComplexView<MainWindow>();
            }
        }

        [UsedImplicitly]
        private sealed class FactoriesInstaller : Installer<FactoriesInstaller>
        {
            public override void InstallBindings()
            {
                // The factory takes no arguments, so every CharacterStatusViewModel it creates
                // gets its dependencies through injection alone.
                Container.BindFactory<CharacterStatusViewModel, CharacterStatusViewModel.Factory>();
            }
        }
    }
}
