using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches LeaveMatchMakingSignal.
    /// </summary>
    public interface ILeaveMatchMakingAction : IAction
    {
    }
}
