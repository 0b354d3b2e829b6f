/*
 * Hides the gameplay settings window when the command runs.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.GamePlay.Commands
{
    /// <summary>
    /// Closes the gameplay settings window.
    /// </summary>
    public sealed class HideGameplaySettingsWindowCommand : ICommand
    {
        /// <summary>
        /// Kept as IView so Hide is called through the interface.
        /// </summary>
        private readonly IView _gameplaySettingsWindow;

        public HideGameplaySettingsWindowCommand(GameplaySettingsWindow gameplaySettingsWindow)
        {
            _gameplaySettingsWindow = gameplaySettingsWindow;
        }

        /// <summary>
        /// Explicit implementation; only callers holding an ICommand can run it.
        /// </summary>
        void ICommand.Execute()
        {
            _gameplaySettingsWindow.Hide();
        }
    }
}
