using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to GameplayModelUpdatedSignal.
    /// </summary>
    public interface IGameplayModelUpdatedEvent : IEvent<GameplayModel>
    {
    }
}
