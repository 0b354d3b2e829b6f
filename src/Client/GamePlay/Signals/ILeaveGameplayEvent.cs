using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to LeaveGameplaySignal.
    /// </summary>
    public interface ILeaveGameplayEvent : IEvent
    {
    }
}
