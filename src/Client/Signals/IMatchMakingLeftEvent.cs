using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to MatchMakingLeftSignal.
    /// </summary>
    public interface IMatchMakingLeftEvent : IEvent
    {
    }
}
