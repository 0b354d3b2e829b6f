/*
 * Switches the active character. Execute shows the loader and asks the account service to set the
 * character, passing success and failure callbacks. Either callback hides the loader. On success,
 * a pending level up on the new character triggers the level up action; otherwise the signed-in
 * action runs. Both are given the character selection window.
 */
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services;
using Aftermath.Client.Signals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
    public sealed class ChangeCharacterCommand : ICommand<Character>
    {
        private readonly Core.Presentation.IView _loaderWindow;
        private readonly Core.Presentation.IView _characterSelectionWindow;
        private readonly IAccountService _accountService;
        private readonly ICharacterLevelUpAction _characterLevelUpAction;
        private readonly ISignedInAction _signedInAction;

        public ChangeCharacterCommand(
            LoaderWindow loaderWindow,
            CharacterSelectionWindow characterSelectionWindow,
            IAccountService accountService,
            ICharacterLevelUpAction characterLevelUpAction, ISignedInAction signedInAction)
        {
            _loaderWindow = loaderWindow;
            _characterSelectionWindow = characterSelectionWindow;
            _characterLevelUpAction = characterLevelUpAction;
            _accountService = accountService;
            _signedInAction = signedInAction;
        }

        private void OnSetActiveCharacterSuccess(SessionModel sessionModel)
        {
            _loaderWindow.Hide();

            // A non-null LevelUp takes priority, so the signed-in action is not dispatched for
            // this change.
            if (sessionModel.Character.LevelUp != null)
            {
                _characterLevelUpAction.Dispatch(_characterSelectionWindow);
            }
            else
            {
                _signedInAction.Dispatch(_characterSelectionWindow);
            }
        }

        private void OnSetActiveCharacterFailure()
        {
            // Failure only hides the loader; the selection window is not touched.
            _loaderWindow.Hide();
        }

        void ICommand<Character>.Execute(Character character)
        {
            _loaderWindow.Show();
            _accountService.SetActiveCharacter(character, OnSetActiveCharacterSuccess, OnSetActiveCharacterFailure);
        }
    }
}
