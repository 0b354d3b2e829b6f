/*
 * Passes the current gameplay settings model to the settings window and then shows the window
 * through IView.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
	public sealed class ShowMetaGameSettingsWindowCommand : ICommand
	{
		private readonly MetaGameSettingsWindow _gameSettingsWindow;
		private readonly GameplaySettingsModel _gameplaySettingsModel;

		public ShowMetaGameSettingsWindowCommand(MetaGameSettingsWindow gameSettingsWindow,
			GameplaySettingsModel gameplaySettingsModel)
		{
			_gameSettingsWindow = gameSettingsWindow;
			_gameplaySettingsModel = gameplaySettingsModel;
		}

		public void Execute()
		{
			// UpdateModel runs before Show, so the window already holds the current settings when
			// it becomes visible.
			_gameSettingsWindow.UpdateModel(_gameplaySettingsModel);
			((IView)_gameSettingsWindow).Show();
		}
	}
}
