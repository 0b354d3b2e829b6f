/*
 * Submits a chosen player name. Execute shows the loader and passes the name to the account
 * service with success and failure callbacks, and both callbacks hide the loader first. On
 * success, the returned session model is dispatched to the name update action, and then the
 * signed-in action runs with the name choosing window. On failure, the reasons collection goes to
 * the invalid name action.
 */
using System.Collections.Generic;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
    public sealed class ConfirmPlayerNameCommand : ICommand<string>
    {
        private readonly Core.Presentation.IView _loaderWindow;
        private readonly Core.Presentation.IView _playerNameChoosingWindow;
        private readonly IAccountService _accountService;
        private readonly IUpdatePlayerNameAction _updatePlayerNameAction;
        private readonly IInvalidPlayerNameAction _invalidPlayerNameAction;
        private readonly ISignedInAction _signedInAction;

        public ConfirmPlayerNameCommand(
            LoaderWindow loaderWindow,
            PlayerNameChoosingWindow playerNameChoosingWindow,
            IAccountService accountService,
            IUpdatePlayerNameAction updatePlayerNameAction,
            IInvalidPlayerNameAction invalidPlayerNameAction,
            ISignedInAction signedInAction)
        {
            _loaderWindow = loaderWindow;
            _playerNameChoosingWindow = playerNameChoosingWindow;
            _accountService = accountService;
            _updatePlayerNameAction = updatePlayerNameAction;
            _invalidPlayerNameAction = invalidPlayerNameAction;
            _signedInAction = signedInAction;
        }
        
        private void OnSetPlayerNameSuccess(SessionModel sessionModel)
        {
            _loaderWindow.Hide();
            // The name update is dispatched before the signed-in action, so listeners see the new
            // name before the flow moves on.
            _updatePlayerNameAction.Dispatch(sessionModel);
            _signedInAction.Dispatch(_playerNameChoosingWindow);
        }

        private void OnSetPlayerNameFailure(ICollection<string> reasons)
        {
            _loaderWindow.Hide();
            // The name choosing window is not hidden here, and the reasons collection is forwarded
            // as given, empty or not.
            _invalidPlayerNameAction.Dispatch(reasons);
        }
        
        void ICommand<string>.Execute(string playerName)
        {
            _loaderWindow.Show();
            _accountService.SetPlayerName(playerName, OnSetPlayerNameSuccess, OnSetPlayerNameFailure);
        }
    }
}
