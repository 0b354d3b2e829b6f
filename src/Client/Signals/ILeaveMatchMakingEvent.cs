using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to LeaveMatchMakingSignal.
    /// </summary>
    public interface ILeaveMatchMakingEvent : IEvent
    {
    }
}
