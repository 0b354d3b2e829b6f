using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches ScrapInventoryItemModelUpdatedSignal.
    /// </summary>
    public interface IScrapInventoryItemModelUpdatedAction : IAction<ScrapInventoryItemModel>
    {
    }
}
