/*
 * Shows the disconnected-from-server screen when executed. It first gives the screen the
 * disconnected model it was constructed with, then calls Show through the IView interface.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.GamePlay.Commands
{
    public sealed class ShowDisconnectedScreenCommand : ICommand
    {
        private readonly DisconnectedFromGameServerScreen _disconnectedFromGameServerScreen;
        private readonly DisconnectedModel _disconnectedModel;

        public ShowDisconnectedScreenCommand( DisconnectedFromGameServerScreen disconnectedFromGameServerScreen, DisconnectedModel disconnectedModel )
        {
            _disconnectedFromGameServerScreen = disconnectedFromGameServerScreen;
            _disconnectedModel                = disconnectedModel;
        }

        public void Execute()
        {
            // The model is passed in before Show so the screen is displayed with that model's
            // current data.
            _disconnectedFromGameServerScreen.UpdateModel(_disconnectedModel);
            ((IView)_disconnectedFromGameServerScreen).Show();
        }
    }
}
