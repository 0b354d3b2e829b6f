/*
 * Signal carrying a GameplayModel, usable through both its action and event interfaces.
 */
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
	public sealed class GameplayModelUpdatedSignal : Signal<GameplayModel>, IGameplayModelUpdatedAction,
		IGameplayModelUpdatedEvent { }
}
