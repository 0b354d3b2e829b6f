using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches LeaveMatchSignal.
    /// </summary>
    public interface ILeaveMatchAction : IAction
    {
    }
}
