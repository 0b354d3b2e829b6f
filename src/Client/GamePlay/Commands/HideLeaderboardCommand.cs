/*
 * Hides the leaderboard window when executed.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.GamePlay.Commands
{
    /// <summary>
    /// Closes the leaderboard window opened by ShowLeaderboardCommand.
    /// </summary>
    public sealed class HideLeaderboardCommand : ICommand
    {
        /// <summary>
        /// Stored as IView so Hide goes through that interface.
        /// </summary>
        private readonly IView _leaderboardWindow;

        public HideLeaderboardCommand(LeaderboardWindow leaderboardWindow)
        {
            _leaderboardWindow = leaderboardWindow;
        }

        /// <summary>
        /// Explicit implementation, callable only via ICommand.
        /// </summary>
        void ICommand.Execute()
        {
            _leaderboardWindow.Hide();
        }
    }
}
