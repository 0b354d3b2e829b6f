/*
 * Wires the character level-up flow into the container by running four nested installers: one
 * binds the LevelUpWindowModel, one declares the signals that carry a Character or the model, one
 * binds the view model for LevelUpWindow, and one maps each signal to the command it runs. A
 * level-up signal opens the window. An accepted signal runs the acknowledge command. An
 * acknowledged signal runs the check command with both the character and the resolved window.
 */
using JetBrains.Annotations;
using Aftermath.Client.Commands;
using Aftermath.Client.Commands.LevelUp;
using Aftermath.Client.Models.LevelUp;
using Aftermath.Client.Presentation.ViewModels.Windows.LevelUp;
using Aftermath.Client.Signals.LevelUp;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    public sealed class LevelUpInstaller : Installer<LevelUpInstaller>
    {
        public override void InstallBindings()
        {
            ModelInstaller.Install(Container);
            SignalsInstaller.Install(Container);
            PresentationInstaller.Install(Container);
            CommandsInstaller.Install(Container);
        }
        
        [UsedImplicitly]
        private sealed class SignalsInstaller : Installer<SignalsInstaller>
        {
            public override void InstallBindings()
            {
                Container.DeclareSignalWithInterfaces<CharacterLevelUpAcceptedSignal, Character>();
                Container.DeclareSignalWithInterfaces<CharacterLevelUpAcknowledgedSignal, Character>();
                Container.DeclareSignalWithInterfaces<LevelUpWindowModelUpdatedSignal, LevelUpWindowModel>();
            }
        }

        [UsedImplicitly]
        private sealed class ModelInstaller : Installer<ModelInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindModel<LevelUpWindowModel>();
            }
        }
        
        [UsedImplicitly]
        private sealed class PresentationInstaller : Installer<PresentationInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindViewModelForComplexView<LevelUpWindow>();
            }
        }
        
        [UsedImplicitly]
        private sealed class CommandsInstaller : Installer<CommandsInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindSignalToCommand<Signals.CharacterLevelUpSignal, OpenLevelUpWindowCommand, Core.Presentation.IView>();
                Container.BindSignalToCommand<CharacterLevelUpAcceptedSignal, AcknowledgeCharacterLevelUpCommand, Character>();
                // The mapping lambda builds the command's Parameters from the signal's Character
                // and from a LevelUpWindow that it resolves from the container. That resolve
                // happens when the lambda runs, not when bindings are installed, so the window
                // binding from PresentationInstaller only has to exist by the time the signal
                // fires.
                Container.BindSignalToCommand<CharacterLevelUpAcknowledgedSignal, Character, CheckCharacterToLevelUpCommand, CheckCharacterToLevelUpCommand.Parameters>(
                    (character, container) => 
                        new CheckCharacterToLevelUpCommand.Parameters
                        {
                            Character = character,
                            Window = container.Resolve<LevelUpWindow>()
                        }
                    );
                // Pairs the model-updated signal, whose payload is a LevelUpWindowModel, with
                // LevelUpWindow as the view model it targets.
                Container.BindSignalToUpdateModel<LevelUpWindowModelUpdatedSignal, LevelUpWindow, LevelUpWindowModel>();
            }
        }
    }
}
