/*
 * Opens the level-up window. It hides the window passed in, if there is one, dispatches a
 * character invalidation in the lobby animation context, points LevelUpWindowModel at the session
 * character, and dispatches the model update before showing the window.
 */
namespace Aftermath.Client.Commands.LevelUp
{
    using GamePlay.Views;
    using IoC.Commands;
    using Models.LevelUp;
    using Presentation.ViewModels.Windows.LevelUp;
    using Core.Presentation;
    using Signals;
    using Signals.ViewUpdateSignals;
    using Models;

    public sealed class OpenLevelUpWindowCommand : ICommand<IView>
    {
        private readonly IView _levelUpWindow;
        private readonly ILevelUpWindowModelUpdatedAction _levelUpWindowModelUpdatedAction;
        private readonly ICharacterStateInvalidatedAction _characterStateInvalidatedAction;
        private readonly SessionModel _sessionModel;
        private readonly LevelUpWindowModel _levelUpWindowModel;

        public OpenLevelUpWindowCommand(LevelUpWindow levelUpWindow,
                                        ILevelUpWindowModelUpdatedAction levelUpWindowModelUpdatedAction,
                                        ICharacterStateInvalidatedAction characterStateInvalidatedAction,
                                        SessionModel sessionModel,
                                        LevelUpWindowModel levelUpWindowModel)
        {
            _levelUpWindow = levelUpWindow;
            _levelUpWindowModelUpdatedAction = levelUpWindowModelUpdatedAction;
            _characterStateInvalidatedAction = characterStateInvalidatedAction;
            _sessionModel = sessionModel;
            _levelUpWindowModel = levelUpWindowModel;
        }

        public void Execute(IView window)
        {
            // A null window is allowed and simply skips the hide.
            if (window != null)
            {
                window.Hide();
            }

            // The invalidation is dispatched before the model is filled and the window is shown.
            _characterStateInvalidatedAction.Dispatch(new Signals.CharacterParameters {CharacterAnimationContext = CharacterAnimationContext.Lobby});
            // The model update is dispatched only after Character is set, so listeners receive the
            // session character rather than whatever the model held before.
            _levelUpWindowModel.Character = _sessionModel.Character;
            _levelUpWindowModelUpdatedAction.Dispatch(_levelUpWindowModel);
            _levelUpWindow.Show();
        }
    }
}
