/*
 * Registers the tutorial: its config asset, its model and slide context, the slide view-model
 * factory, the slide view factory, the slide manager and the TutorialWindow view model.
 * OpenTutorialWindowSignal opens the window. A slide-change signal carrying an int runs
 * CalculateTutorialDataAfterSwitchingCommand, and TutorialModel updates flow into TutorialWindow.
 * The work is split into seven nested installers, which InstallBindings runs from configs through
 * to presentation.
 */
using Aftermath.Client.Commands;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.Client.Views.UI.Factories;
using Aftermath.Client.Views.UI.Managers;
using Aftermath.ClientConfigs;
using JetBrains.Annotations;
using Zenject;
using ValueReferenceParam = Aftermath.Client.Di.ValueReferenceParam<int>;

namespace Aftermath.Client.Di.Installers.Meta
{
    public sealed class TutorialInstaller: Installer<TutorialInstaller>
    {
        [UsedImplicitly]
        private sealed class ConfigsInstaller: Installer<ConfigsInstaller>
        {
            public override void InstallBindings()
            {
                // Loaded from the Resources asset named TutorialConfig and kept as one shared
                // instance.
                Container
                    .Bind<TutorialConfig>()
                    .FromScriptableObjectResource("TutorialConfig")
                    .AsSingle();
            }
        }

        [UsedImplicitly]
        private sealed class SignalsInstaller: Installer<SignalsInstaller>
        {
            public override void InstallBindings()
            {
                Container.DeclareSignalWithInterfaces<TutorialModelUpdatedSignal, TutorialModel>();
                // The slide-change signal carries an int wrapped in ValueReferenceParam, and the
                // same parameter type is handed to the command below.
                Container.DeclareSignalWithInterfaces<TutorialSlideChangedSignal, ValueReferenceParam>();
                Container.BindSignalToCommand<TutorialSlideChangedSignal, CalculateTutorialDataAfterSwitchingCommand, ValueReferenceParam>();
            }
        }

        [UsedImplicitly]
        private sealed class ModelInstaller: Installer<ModelInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindModel<TutorialModel>();
                Container.BindModel<TutorialSlideContext>();
            }
        }

        [UsedImplicitly]
        private sealed class FactoriesInstaller: Installer<FactoriesInstaller>
        {
            public override void InstallBindings()
            {
                // BindFactory lets callers create a new TutorialSlideViewModel through the Factory
                // on each call, rather than sharing one instance.
                Container.BindFactory<TutorialSlideViewModel, TutorialSlideViewModel.Factory>();
                Container.Bind<ITutorialSlideViewFactory>().To<TutorialSlideViewFactory>().AsSingle();
            }
        }

        [UsedImplicitly]
        private sealed class ManagersInstaller: Installer<ManagersInstaller>
        {
            public override void InstallBindings()
            {
                Container.Bind<ITutorialSlideManager>().To<TutorialSlideManager>().AsSingle();
            }
        }

        [UsedImplicitly]
        private sealed class CommandsInstaller: Installer<CommandsInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindSignalToCommand<OpenTutorialWindowSignal, OpenTutorialWindowCommand, IView>();
                Container.BindSignalToUpdateModel<TutorialModelUpdatedSignal, TutorialWindow, TutorialModel>();
            }
        }

        [UsedImplicitly]
        private sealed class PresentationInstaller: Installer<PresentationInstaller>
        {
            public override void InstallBindings()
            {
                // Unlike the other windows in these installers, TutorialWindow uses the
                // complex-view binding.
                Container.BindViewModelForComplexView<TutorialWindow>();
            }
        }

        public override void InstallBindings()
        {
            ConfigsInstaller.Install(Container);
            SignalsInstaller.Install(Container);
            ModelInstaller.Install(Container);
            FactoriesInstaller.Install(Container);
            ManagersInstaller.Install(Container);
            CommandsInstaller.Install(Container);
            PresentationInstaller.Install(Container);
        }
    }
}
