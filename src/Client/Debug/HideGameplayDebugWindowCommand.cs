/*
 * A command that hides the gameplay debug window through its IView interface.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Debug
{
	public sealed class HideGameplayDebugWindowCommand : ICommand
	{
		private readonly GameplayDebugWindow _gameplayDebugWindow;
		
		public HideGameplayDebugWindowCommand(GameplayDebugWindow gameplayDebugWindow)
		{
			_gameplayDebugWindow = gameplayDebugWindow;
		}

		public void Execute()
		{
			((IView)_gameplayDebugWindow).Hide();
		}
	}
}
