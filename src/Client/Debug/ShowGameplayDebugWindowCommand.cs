/*
 * Shows the gameplay debug window after giving it the shared GameplayDebugModel, then redraws the
 * charts from the samples already collected.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Debug
{
	public sealed class ShowGameplayDebugWindowCommand : ICommand
	{
		private readonly GameplayDebugWindow _gameplayDebugWindow;
		private readonly GameplayDebugModel _gameplayDebugModel;
		
		public ShowGameplayDebugWindowCommand(GameplayDebugWindow gameplayDebugWindow, GameplayDebugModel gameplayDebugModel)
		{
			_gameplayDebugWindow = gameplayDebugWindow;
			_gameplayDebugModel = gameplayDebugModel;
		}

		public void Execute()
		{
			// The model is assigned first, because Tick reads Model.ChartsEnabled.
			_gameplayDebugWindow.UpdateModel(_gameplayDebugModel);
			((IView)_gameplayDebugWindow).Show();
			// Samples are gathered even while the window is hidden, so this draws the history
			// built up so far.
			_gameplayDebugWindow.UpdateCharts();
		}
	}
}
