/*
 * Refreshes the gameplay settings window by handing it the shared gameplay settings model. It
 * changes no settings itself and only passes along whatever state the model holds, so it reflects
 * changes only once the commands that write the model have run.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.GameSettings
{
    public sealed class UpdateGameplaySettingsWindowCommand : ICommand
    {
        private readonly GameplaySettingsModel _gameplaySettingsModel;
        private readonly GameplaySettingsWindow _gameplaySettingsWindow;

        public UpdateGameplaySettingsWindowCommand(
            GameplaySettingsModel gameplaySettingsModel,
            GameplaySettingsWindow gameplaySettingsWindow
        )
        {
            _gameplaySettingsModel = gameplaySettingsModel;
            _gameplaySettingsWindow = gameplaySettingsWindow;
        }
        
        public void Execute()
        {
            _gameplaySettingsWindow.UpdateModel(_gameplaySettingsModel);
        }
    }
}
