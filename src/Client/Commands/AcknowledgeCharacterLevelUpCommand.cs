/*
 * Shows the loader, asks the account service to acknowledge the character's level-up for the level
 * stored in its LevelUp data, and hides the loader when the service calls back. Only the success
 * callback dispatches the acknowledged signal with the same character, so a failed acknowledgement
 * just closes the loader.
 */
using Aftermath.IoC.Commands;
using Aftermath.IoC.Signals;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services;
using Aftermath.Client.Signals.LevelUp;
using Aftermath.Client.Signals.ViewUpdateSignals;

namespace Aftermath.Client.Commands
{
    public sealed class AcknowledgeCharacterLevelUpCommand : ICommand<Character>
    {
        private readonly IView _loaderWindow;
        private readonly ICharacterLevelUpAcknowledgedAction _characterLevelUpAcknowledgedAction;
        private readonly IAccountService _accountService;

        public AcknowledgeCharacterLevelUpCommand(LoaderWindow loaderWindow, ICharacterLevelUpAcknowledgedAction characterLevelUpAcknowledgedAction, IAccountService accountService )
        {
            _loaderWindow = loaderWindow;
            _characterLevelUpAcknowledgedAction = characterLevelUpAcknowledgedAction;
            _accountService = accountService;
        }

        private void OnAcknowledgeLevelUpSuccess(Character character)
        {
            _loaderWindow.Hide();
            _characterLevelUpAcknowledgedAction.Dispatch(character);
        }

        private void OnAcknowledgeLevelUpFailure()
        {
            _loaderWindow.Hide();
        }

        /// <summary>
        /// Requires character.LevelUp and its GainedLevel to be set, because .Value is read before
        /// the request goes out. The success lambda captures character because that callback takes
        /// no argument.
        /// </summary>
        public void Execute(Character character)
        {
            _loaderWindow.Show();
            _accountService.AcknowledgeLevelUp(character, character.LevelUp.GainedLevel.Value, () => OnAcknowledgeLevelUpSuccess(character), OnAcknowledgeLevelUpFailure);
        }
    }
}
