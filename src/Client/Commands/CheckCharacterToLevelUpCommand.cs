/*
 * Picks the next step after a character is checked. A character with LevelUp data dispatches the
 * level-up action, and any other character dispatches the signed-in action; either way the same
 * window is passed on so the next step can close or replace it.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Services;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.LevelUp;
using Aftermath.IoC.Commands;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Commands
{
    public sealed class CheckCharacterToLevelUpCommand:ICommand<CheckCharacterToLevelUpCommand.Parameters>
    {
        /// <summary>
        /// Holds the character to inspect and the window, which is handed on unchanged to whichever
        /// action fires.
        /// </summary>
        public sealed class Parameters
        {
            public Character Character;
            public IView Window;
        }

        private readonly ICharacterLevelUpAction _characterLevelUpAction;
        private readonly ISignedInAction _signedInAction;

        public CheckCharacterToLevelUpCommand(ICharacterLevelUpAction characterLevelUpAction, ISignedInAction signedInAction)
        {
            _characterLevelUpAction = characterLevelUpAction;
            _signedInAction = signedInAction;
        }

        private void Execute(Parameters parameters)
        {
            // The cast gives both branches the common IAction<IView> type the conditional operator
            // needs. A null LevelUp sends the flow to the signed-in action.
            var nextAction = parameters.Character.LevelUp != null ? ((IAction<IView>) _characterLevelUpAction) : _signedInAction;
            nextAction.Dispatch(parameters.Window);
        }

        /// <summary>
        /// This explicit implementation makes the command runnable only through
        /// ICommand&lt;Parameters&gt;, which forwards to the private Execute.
        /// </summary>
        void ICommand<Parameters>.Execute(Parameters parameters)
        {
            Execute(parameters);
        }
    }
}
