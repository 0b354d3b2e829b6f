using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to LootBoxesModelUpdatedSignal.
    /// </summary>
    public interface ILootBoxesModelUpdatedEvent : IEvent<LootBoxesModel>
    {
    }
}
