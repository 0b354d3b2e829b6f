using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.PostCombat
{
    /// <summary>
    /// Listens to MatchResultsViewedSignal.
    /// </summary>
    public interface IMatchResultsViewedEvent : IEvent
    {
    }
}
