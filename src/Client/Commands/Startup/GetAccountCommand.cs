/*
 * Requests the account from the account service and, on success, dispatches the
 * authorization-completed signal. The returned session model is not read here. The failure
 * callback has an empty body, so after a failure nothing further is dispatched.
 */
using Aftermath.Client.Models;
using Aftermath.Client.Services;
using Aftermath.Client.Signals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Startup
{
	public sealed class GetAccountCommand : ICommand
	{
		private readonly IAccountService _accountService;
		private readonly IOnAuthorizationCompletedAction _onAuthorizationCompletedAction;
		
		public GetAccountCommand(IAccountService accountService, IOnAuthorizationCompletedAction onAuthorizationCompletedAction)
		{
			_accountService = accountService;
			_onAuthorizationCompletedAction = onAuthorizationCompletedAction;
		}

		private void OnGetAccountSuccess(SessionModel sessionModel)
		{
			// The signal carries no payload, so listeners do not receive the session model from
			// this call.
			_onAuthorizationCompletedAction.Dispatch();
		}

		void ICommand.Execute()
		{
			_accountService.GetAccount(OnGetAccountSuccess, OnGetAccountFailure);
		}

		private void OnGetAccountFailure()
		{
		}
	}
}
