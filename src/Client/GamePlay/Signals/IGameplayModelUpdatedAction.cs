using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches GameplayModelUpdatedSignal.
    /// </summary>
    public interface IGameplayModelUpdatedAction : IAction<GameplayModel>
    {
    }
}
