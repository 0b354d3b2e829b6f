/*
 * Shows the leaderboard window on execute; the window is held only as an IView, and Execute is
 * implemented explicitly, so it is reached only through ICommand.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.GamePlay.Commands
{
    public sealed class ShowLeaderboardCommand : ICommand
    {
        private readonly IView _leaderboardWindow;

        public ShowLeaderboardCommand(LeaderboardWindow leaderboardWindow)
        {
            _leaderboardWindow = leaderboardWindow;
        }

        void ICommand.Execute()
        {
            _leaderboardWindow.Show();
        }
    }
}
