using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches LeaveGameplaySignal.
    /// </summary>
    public interface ILeaveGameplayAction : IAction
    {
    }
}
