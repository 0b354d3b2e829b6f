/*
 * Reacts to the meta service becoming unavailable by ending connection watching, hiding the loader
 * window and showing the connection-lost screen.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using Presentation.ViewModels.Windows;
    using Client.Services.Network;
    using Core.Presentation;

    public sealed class MetaServiceUnavailableCommand : ICommand
    {
        private readonly IConnectionWatcher _connectionWatcher;
        private readonly IView _connectionLostScreen;
        private readonly IView _loaderWindow;

        public MetaServiceUnavailableCommand(
            ConnectionLostScreen connectionLostScreen,
            LoaderWindow loaderWindow,
            IConnectionWatcher connectionWatcher)
        {
            _connectionLostScreen = connectionLostScreen;
            _loaderWindow = loaderWindow;
            _connectionWatcher = connectionWatcher;
        }

        /// <summary>
        /// Execute is implemented explicitly, so it is reachable only through the ICommand
        /// interface. Watching ends before the screens change.
        /// </summary>
        void ICommand.Execute()
        {
            _connectionWatcher.EndWatch();
            _loaderWindow.Hide();
            _connectionLostScreen.Show();
        }
    }

}
