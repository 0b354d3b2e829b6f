using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.GamePlay.Commands
{
    /// <summary>
    /// Shows the HUD bound to the gameplay model once the match has started.
    /// </summary>
    public sealed class OpenHudCommand : ICommand
    {
        private readonly HudScreen _hudScreen;
        private readonly GameplayModel _gameplayModel;

        public OpenHudCommand(HudScreen hudScreen, GameplayModel gameplayModel)
        {
            _hudScreen = hudScreen;
            _gameplayModel = gameplayModel;
        }

        public void Execute()
        {
            _hudScreen.UpdateModel(_gameplayModel);
            ((IView)_hudScreen).Show();
        }
    }
}
