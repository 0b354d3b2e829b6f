using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to LeaveMatchSignal.
    /// </summary>
    public interface ILeaveMatchEvent : IEvent
    {
    }
}
