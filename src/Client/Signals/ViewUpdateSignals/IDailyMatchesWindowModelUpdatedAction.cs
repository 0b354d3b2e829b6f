using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches DailyMatchesWindowModelUpdatedSignal.
    /// </summary>
    public interface IDailyMatchesWindowModelUpdatedAction : IAction<DailyMatchesWindowModel>
    {
    }
}
