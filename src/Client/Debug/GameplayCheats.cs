/*
 * Adds two Lunar console actions that switch the shared GameplayDebugModel chart flag on and off.
 * GameplayDebugWindow copies this flag on its next tick. With no console injected, both
 * construction and Dispose do nothing.
 */
using System;
using ZENRIVAN.Logs.Extensions.Lunar;

namespace Aftermath.Client.Debug
{
	public sealed class GameplayCheats : IDisposable
	{
		private readonly ILunarConsole _lunar;
		private readonly GameplayDebugModel _gameplayDebugModel;

		public GameplayCheats(ILunarConsole lunar, GameplayDebugModel gameplayDebugModel)
		{
			_lunar = lunar;
			_gameplayDebugModel = gameplayDebugModel;

			// A null console is tolerated; the cheats simply are not available.
			if (_lunar != null)
			{
				_lunar.RegisterConsoleAction("Show Gameplay Charts Debug Window", ShowDebugWindow);
				_lunar.RegisterConsoleAction("Hide Gameplay Charts Debug Window", HideDebugWindow);
			}
		}

		private void ShowDebugWindow()
		{
			// Only sets the flag; GameplayDebugWindow picks it up on its next tick that has game
			// state.
			_gameplayDebugModel.ChartsEnabled = true;
		}

		private void HideDebugWindow()
		{
			_gameplayDebugModel.ChartsEnabled = false;
		}

		public void Dispose()
		{
			if (_lunar == null)
			{
				return;
			}

			// Removes the same two methods registered in the constructor.
			_lunar.UnregisterConsoleAction(ShowDebugWindow);
			_lunar.UnregisterConsoleAction(HideDebugWindow);
		}
	}
}
