using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to StartMatchSignal.
    /// </summary>
    public interface IStartMatchEvent : IEvent
    {
    }
}
