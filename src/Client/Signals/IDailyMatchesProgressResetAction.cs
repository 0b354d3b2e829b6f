using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches DailyMatchesProgressResetSignal.
    /// </summary>
    public interface IDailyMatchesProgressResetAction : IAction
    {
    }
}
