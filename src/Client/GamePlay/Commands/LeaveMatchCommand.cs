using Aftermath.Client.GamePlay.Signals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.GamePlay.Commands
{
    /// <summary>
    /// Leaving gameplay asks for the leave-match scene; the scene's unloading disposes the
    /// connection.
    /// </summary>
    public sealed class LeaveMatchCommand : ICommand
    {
        private readonly ILeaveMatchAction _leaveMatchAction;

        public LeaveMatchCommand(ILeaveMatchAction leaveMatchAction)
        {
            _leaveMatchAction = leaveMatchAction;
        }

        void ICommand.Execute()
        {
            _leaveMatchAction.Dispatch();
        }
    }
}
