using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.PostCombat
{
    /// <summary>
    /// Listens to MatchResultsWaitingSignal.
    /// </summary>
    public interface IMatchResultsWaitingEvent : IEvent<IView>
    {
    }
}
