/*
 * Hides the matchmaking window through its view interface when executed; the match search itself
 * is not stopped here.
 */
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
    public sealed class CloseMatchmakingWindowCommand : ICommand
    {
        private readonly Core.Presentation.IView _matchmakingWindow;

        public CloseMatchmakingWindowCommand(MatchmakingWindow matchmakingWindow)
        {
            _matchmakingWindow = matchmakingWindow;
        }

        void ICommand.Execute()
        {
            _matchmakingWindow.Hide();
        }
    }
}
