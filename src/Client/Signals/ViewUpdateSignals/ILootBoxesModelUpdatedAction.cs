using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches LootBoxesModelUpdatedSignal.
    /// </summary>
    public interface ILootBoxesModelUpdatedAction : IAction<LootBoxesModel>
    {
    }
}
