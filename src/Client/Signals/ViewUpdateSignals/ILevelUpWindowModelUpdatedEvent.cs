using Aftermath.Client.Models.LevelUp;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to LevelUpWindowModelUpdatedSignal.
    /// </summary>
    public interface ILevelUpWindowModelUpdatedEvent : IEvent<LevelUpWindowModel>
    {
    }
}
