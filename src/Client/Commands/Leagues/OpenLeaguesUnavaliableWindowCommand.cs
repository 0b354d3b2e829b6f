/*
 * Hides the leagues window and then shows the leagues-unavailable window in its place. It changes
 * no model, so the tab flags keep whatever values they had.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.ViewModels.Windows.Leagues;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Leagues
{
    public sealed class OpenLeaguesUnavaliableWindowCommand:ICommand
    {
        private readonly IView _leaguesUnavaliableWindow;
        private readonly IView _leaguesWindow;

        public OpenLeaguesUnavaliableWindowCommand(LeaguesUnavaliableWindow leaguesUnavaliableWindow, LeaguesWindow leaguesWindow)
        {
            _leaguesUnavaliableWindow = leaguesUnavaliableWindow;
            _leaguesWindow = leaguesWindow;
        }
        public void Execute()
        {
            _leaguesWindow.Hide();
            _leaguesUnavaliableWindow.Show();
        }
    }
}
