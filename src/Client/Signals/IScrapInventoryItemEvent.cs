using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to ScrapInventoryItemSignal.
    /// </summary>
    public interface IScrapInventoryItemEvent : IEvent<ScrapInventoryItemParameters>
    {
    }
}
