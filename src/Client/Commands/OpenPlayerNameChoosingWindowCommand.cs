/*
 * Moves from the given window to the player name choosing window. It dispatches the session model
 * through the update-player-name signal so the view receives the session data before it is shown.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using Client.Presentation.ViewModels.Windows;
    using Client.Signals.ViewUpdateSignals;
    using Core.Presentation;
    using Client.Models;

    public sealed class OpenPlayerNameChoosingWindowCommand : ICommand<IView>
    {
        private readonly IView _playerNameChoosingWindow;
        private readonly IUpdatePlayerNameAction _updatePlayerNameAction;
        private readonly SessionModel _sessionModel;

        public OpenPlayerNameChoosingWindowCommand(
            PlayerNameChoosingWindow playerNameChoosingWindow,
            IUpdatePlayerNameAction updatePlayerNameAction,
            SessionModel sessionModel)
        {
            _playerNameChoosingWindow = playerNameChoosingWindow;
            _updatePlayerNameAction = updatePlayerNameAction;
            _sessionModel = sessionModel;
        }

        void ICommand<IView>.Execute(IView window)
        {
            // The previous window may be null, in which case only the new window is shown.
            window?.Hide();
            _updatePlayerNameAction.Dispatch(_sessionModel);
            _playerNameChoosingWindow.Show();
        }
    }

}
