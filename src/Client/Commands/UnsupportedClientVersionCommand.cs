/*
 * Shows the unsupported client version screen and hides the loader window, taking the app off the
 * loading flow.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
    public sealed class UnsupportedClientVersionCommand : ICommand
    {
        private readonly IView _unsupportedClientView;
        private readonly IView _loaderWindow;

        public UnsupportedClientVersionCommand(UnsupportedClientVersionScreen unsupportedClientVersionScreen, LoaderWindow loaderWindow)
        {
            _unsupportedClientView = unsupportedClientVersionScreen;
            _loaderWindow = loaderWindow;
        }

        public void Execute()
        {
            _unsupportedClientView.Show();
            _loaderWindow.Hide();
        }
    }
}
