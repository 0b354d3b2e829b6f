using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches ScrapInventoryItemSignal.
    /// </summary>
    public interface IScrapInventoryItemAction : IAction<ScrapInventoryItemParameters>
    {
    }
}
