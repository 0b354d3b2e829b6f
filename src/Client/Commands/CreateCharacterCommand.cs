/*
 * Creates a character of the given class id. Execute shows the loader and calls the account
 * service with success and failure callbacks, each of which hides the loader. After a successful
 * creation, the session model decides the next step: it asks for a player name when none is set
 * and otherwise dispatches the signed-in action. Both paths pass the character selection window.
 */
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services;
using Aftermath.Client.Signals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
    public sealed class CreateCharacterCommand : ICommand<string>
    {
        private readonly Core.Presentation.IView _characterSelectionWindow;
        private readonly Core.Presentation.IView _loaderWindow;
        private readonly IPlayerNameMissedAction _playerNameMissedAction;
        private readonly ISignedInAction _signedInAction;
        private readonly IAccountService _accountService;

        public CreateCharacterCommand(
            CharacterSelectionWindow characterSelectionWindow,
            LoaderWindow loaderWindow,
            IPlayerNameMissedAction playerNameMissedAction,
            ISignedInAction signedInAction,
            IAccountService accountService
        )
        {
            _characterSelectionWindow = characterSelectionWindow;
            _loaderWindow = loaderWindow;
            _playerNameMissedAction = playerNameMissedAction;
            _signedInAction = signedInAction;
            _accountService = accountService;
        }

        private void OnCreateCharacterSuccess(SessionModel sessionModel)
        {
            _loaderWindow.Hide();
            
            // Only a null name routes to name choosing; an empty string counts as set and goes
            // straight to the signed-in action.
            if (sessionModel.PlayerName == null)
            {
                _playerNameMissedAction.Dispatch(_characterSelectionWindow);
            }
            else
            {
                _signedInAction.Dispatch(_characterSelectionWindow);
            }
        }
        
        private void OnCreateCharacterFailure()
        {
            // No message or retry follows a failed creation.
            _loaderWindow.Hide();
        }
        
        public void Execute(string classId)
        {
            _loaderWindow.Show();
            _accountService.CreateCharacter(classId, OnCreateCharacterSuccess, OnCreateCharacterFailure);
        }
    }
}
