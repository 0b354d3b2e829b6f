using System;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to MarkViewedInventoryItemsSignal.
    /// </summary>
    public interface IMarkViewedInventoryItemsEvent : IEvent<MarkViewedInventoryItemsParameters>
    {
    }
}
