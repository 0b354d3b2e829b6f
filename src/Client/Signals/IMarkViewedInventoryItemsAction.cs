using System;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches MarkViewedInventoryItemsSignal.
    /// </summary>
    public interface IMarkViewedInventoryItemsAction : IAction<MarkViewedInventoryItemsParameters>
    {
    }
}
