using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to DailyMatchesWindowModelUpdatedSignal.
    /// </summary>
    public interface IDailyMatchesWindowModelUpdatedEvent : IEvent<DailyMatchesWindowModel>
    {
    }
}
