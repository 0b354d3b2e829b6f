using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches ChestOpeningWindowModelUpdatedSignal.
    /// </summary>
    public interface IChestOpeningWindowModelUpdatedAction : IAction<ChestOpeningWindowModel>
    {
    }
}
