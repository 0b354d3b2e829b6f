/*
 * Handles a sign-in answer that lists more than one account. It copies the accounts and their ids
 * into the shared ChooseProgressModel. It then either resolves the choice at once by dispatching a
 * resolving state, or swaps the loader for the progress-saving window so the player can pick.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Presentation.ViewModels.Windows.ProgressSaving;
using Aftermath.Client.Signals.Authentification;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Authentification
{
    public class AmbiguousAuthenticationDecisionCommand : ICommand<AuthAccountResponse>
    {
        private readonly ProgressSavingWindow _viewModel;
        private readonly IView _loaderWindow;
        private readonly ChooseProgressModel _model;
        private readonly ISelectedAccountAction _selectedAccountAction;

        public AmbiguousAuthenticationDecisionCommand(ProgressSavingWindow progressSavingWindow, LoaderWindow loaderWindow, ChooseProgressModel model, ISelectedAccountAction selectedAccountAction)
        {
            _viewModel = progressSavingWindow;
            _loaderWindow = loaderWindow;
            _model = model;
            _selectedAccountAction = selectedAccountAction;
        }

        public void Execute(AuthAccountResponse response)
        {
            _model.Accounts = new AuthAccountResponse.Types.Ambiguous.Types.AccountAuth[response.Ambiguous.Accounts.Count];
            _model.AccountsId = new string[response.Ambiguous.Accounts.Count];

            string accountIdWithPlayer = null;
            // Becomes true when any account lacks characters or an account name.
            bool shouldChooseAcount = false;

            for (int i = 0; i < _model.Accounts.Length; i++)
            {
                var destinationAccount = response.Ambiguous.Accounts[i];
                _model.Accounts[i] = destinationAccount;
                _model.AccountsId[i] = destinationAccount.Description.Id.Value;

                // An account holds a player when it has at least one character and a non-null
                // name; if several do, the last one wins.
                if (destinationAccount.Description.Characters.Count > 0 && destinationAccount.Description.AccountName != null)
                    accountIdWithPlayer = destinationAccount.Description.Id.Value;
                else
                    shouldChooseAcount = true;

            }

            // When some account is empty, the choice goes to the account holding a player, or null
            // if none does, along with every account id.
            if (shouldChooseAcount)
                _selectedAccountAction.Dispatch(new AmbiguosResolvingState()
                {
                    AccoundId = accountIdWithPlayer,
                    WasAccounts = _model.AccountsId

                });

            // The player chooses only when every account holds a player.
            if (!shouldChooseAcount)
            {
                _loaderWindow.Hide();
                _viewModel.Show();
                _viewModel.UpdateModel(_model);
            }
        }
    }
}
