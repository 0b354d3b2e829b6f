/*
 * Refreshes the meta game settings window from the same gameplay settings model that the gameplay
 * window uses, so both windows draw on one shared set of values. Nothing is written; the model is
 * only passed to UpdateModel.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.GameSettings
{
    public sealed class UpdateMetaGameSettingsWindowCommand : ICommand
    {
        private readonly GameplaySettingsModel _gameplaySettingsModel;
        private readonly MetaGameSettingsWindow _metaGameSettingsWindow;

        public UpdateMetaGameSettingsWindowCommand(
            GameplaySettingsModel gameplaySettingsModel,
            MetaGameSettingsWindow metaGameSettingsWindow
        )
        {
            _gameplaySettingsModel = gameplaySettingsModel;
            _metaGameSettingsWindow = metaGameSettingsWindow;
        }
        
        public void Execute()
        {
            _metaGameSettingsWindow.UpdateModel(_gameplaySettingsModel);
        }
    }
}
