/*
 * Opens the gameplay settings window on execute, after giving it the settings model held since
 * construction; both window and model are supplied from outside.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.GamePlay.Commands
{
    public sealed class ShowGameplaySettingsWindowCommand : ICommand
    {
        private readonly GameplaySettingsWindow _gameplaySettingsWindow;
        private readonly GameplaySettingsModel  _gameplaySettingsModel;

        public ShowGameplaySettingsWindowCommand(GameplaySettingsWindow gameplaySettingsWindow, GameplaySettingsModel gameplaySettingsModel)
        {
            _gameplaySettingsWindow = gameplaySettingsWindow;
            _gameplaySettingsModel  = gameplaySettingsModel;
        }

        public void Execute()
        {
            // Handing over the model before Show means the window is displayed with the model's
            // current values.
            _gameplaySettingsWindow.UpdateModel(_gameplaySettingsModel);
            ((IView)_gameplaySettingsWindow).Show();
        }
    }
}
