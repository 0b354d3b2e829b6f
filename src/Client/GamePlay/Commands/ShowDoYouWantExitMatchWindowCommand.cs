/*
 * Opens the exit-match confirmation window on execute by calling Show through IView; the window
 * comes in through the constructor and nothing else is done.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.GamePlay.Commands
{
    public sealed class ShowDoYouWantExitMatchWindowCommand : ICommand
    {
        private readonly DoYouWantExitMatchWindow _doYouWantExitWindow;

        public ShowDoYouWantExitMatchWindowCommand(DoYouWantExitMatchWindow doYouWantExitWindow)
        {
            _doYouWantExitWindow = doYouWantExitWindow;
        }

        public void Execute()
        {
            ((IView)_doYouWantExitWindow).Show();
        }
    }
}
