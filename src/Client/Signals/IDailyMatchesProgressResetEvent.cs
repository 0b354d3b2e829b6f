using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to DailyMatchesProgressResetSignal.
    /// </summary>
    public interface IDailyMatchesProgressResetEvent : IEvent
    {
    }
}
