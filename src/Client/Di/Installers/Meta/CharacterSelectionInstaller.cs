/*
 * Registers the character selection window in a Zenject container: two models, command handlers
 * for its signals, the window view model, and a factory for list item view models. Both
 * UnassignedCharacterSignal and ChangeCharacterSignal lead to OpenCharacterSelectionWindowCommand
 * with an IView parameter. Window model updates are routed to CharacterSelectionWindow. The Try
 * signals carry a string or a Character and hand it to the create, change and class-selection
 * commands.
 */
using Aftermath.Client.Commands;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.ClientConfigs;
using JetBrains.Annotations;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    /// <summary>
    /// Runs four nested installers on this same container; unlike CharacterInstaller, it registers
    /// no configs.
    /// </summary>
    public sealed class CharacterSelectionInstaller : Installer<CharacterSelectionInstaller>
    {
        public override void InstallBindings()
        {
            Container.Install<ModelInstaller>();

            Container.Install<SignalsInstaller>();
            
            Container.Install<PresentationInstaller>();
            
            Container.Install<FactoriesInstaller>();
        }

        [UsedImplicitly]
        private sealed class ModelInstaller : Installer<ModelInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindModel<CharacterSelectionWindowModel>();

                Container.BindModel<CharacterSelectionItemModel>();
            }
        }

        [UsedImplicitly]
        private sealed class SignalsInstaller : Installer<SignalsInstaller>
        {
            public override void InstallBindings()
            {
                // Two different signals map to the same command type with the same IView
                // parameter. Neither signal is declared in this installer; only its command
                // binding is added.
                Container.BindSignalToCommand
                    <UnassignedCharacterSignal, OpenCharacterSelectionWindowCommand, IView>();

                Container.BindSignalToCommand
                    <ChangeCharacterSignal, OpenCharacterSelectionWindowCommand, IView>();

                Container.DeclareSignalWithInterfaces
                    <CharacterSelectionWindowModelUpdatedSignal, CharacterSelectionWindowModel>();

                Container.BindSignalToUpdateModel
                    <CharacterSelectionWindowModelUpdatedSignal, CharacterSelectionWindow, CharacterSelectionWindowModel>();

                // The string payload becomes the command's parameter type.
                // TrySelectCharacterClassSignal below also carries a string, so the two are told
                // apart only by signal type.
                Container.DeclareSignalWithInterfaces
                    <TryCreateCharacterSignal, string>();

                Container.BindSignalToCommand<TryCreateCharacterSignal, CreateCharacterCommand, string>();

                Container.DeclareSignalWithInterfaces
                    <TryChangeCharacterSignal, Character>();

                Container.BindSignalToCommand<TryChangeCharacterSignal, ChangeCharacterCommand, Character>();

                Container.DeclareSignalWithInterfaces
                    <TrySelectCharacterClassSignal, string>();

                Container.BindSignalToCommand
                    <TrySelectCharacterClassSignal, SelectCharacterClassCommand, string>();
            }
        }
        [UsedImplicitly]
        private sealed class PresentationInstaller : Installer<PresentationInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindViewModel<CharacterSelectionWindow>();
            }
        }
        [UsedImplicitly]
        private sealed class FactoriesInstaller : Installer<FactoriesInstaller>
        {
            public override void InstallBindings()
            {
                // Registers CharacterSelectionItemViewModel.Factory with no runtime parameters.
                // Each Create() call builds a new item view model whose dependencies are injected
                // from this container.
                Container.BindFactory<CharacterSelectionItemViewModel, CharacterSelectionItemViewModel.Factory>();
            }
        }
    }
}
