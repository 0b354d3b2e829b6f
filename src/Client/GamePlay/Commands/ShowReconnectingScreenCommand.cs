/*
 * Shows the reconnecting-to-server screen on execute, using the screen and model that the
 * constructor passes to the ReconnectingScreenCommand base class, which exposes them as
 * properties.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Presentation.ViewModels;

namespace Aftermath.Client.GamePlay.Commands
{
    public sealed class ShowReconnectingScreenCommand : ReconnectingScreenCommand
    {
        public ShowReconnectingScreenCommand( ReconnectingToGameServerScreen reconnectingToGameServerScreen, ReconnectingModel reconnectingModel )
            : base( reconnectingToGameServerScreen, reconnectingModel )
        {
        }

        public override void Execute()
        {
            // The model is set before Show so the screen opens with its data.
            ReconnectingToGameServerScreen.UpdateModel(ReconnectingModel);
            ((IView)ReconnectingToGameServerScreen).Show();
        }
    }
}
