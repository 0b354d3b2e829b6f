/*
 * Clears the session flag that says match results are waiting. The interface member forwards to a
 * private method, so the command runs only through ICommand.
 */
using Aftermath.Client.Models;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.PostCombat
{
	public sealed class ClearMatchResultsWaitingFlagCommand : ICommand
	{
		private readonly SessionModel _sessionModel;

		public ClearMatchResultsWaitingFlagCommand(SessionModel sessionModel)
		{
			_sessionModel = sessionModel;
		}

		private void Execute()
		{
			// CheckSessionModelStatusCommand reads this flag to decide whether to dispatch the
			// match-results-waiting signal.
			_sessionModel.MatchResultsWaiting = false;
		}
		
		void ICommand.Execute()
		{
			Execute();
		}
	}
}
