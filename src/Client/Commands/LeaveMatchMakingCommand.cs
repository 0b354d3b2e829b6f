/*
 * Asks the find-match service to leave matchmaking and dispatches the matchmaking-left signal from
 * the service's completion callback. The signal therefore follows the service's report, not the
 * moment the request is made.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using Services.Match;
    using Signals;

    public sealed class LeaveMatchMakingCommand : ICommand
    {
        private readonly IFindMatchService _findMatchService;
        private readonly IMatchMakingLeftAction _matchMakingLeftAction;

        public LeaveMatchMakingCommand(IFindMatchService findMatchService, IMatchMakingLeftAction matchMakingLeftAction)
        {
            _findMatchService = findMatchService;
            _matchMakingLeftAction = matchMakingLeftAction;
        }

        /// <summary>
        /// This explicit implementation means the command is runnable only through the ICommand
        /// interface.
        /// </summary>
        void ICommand.Execute()
        {
            _findMatchService.Leave(OnLeave);
        }

        private void OnLeave()
        {
            _matchMakingLeftAction.Dispatch();
        }
    }
}
