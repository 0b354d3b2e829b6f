/*
 * Hides the reconnecting screen through the base command's shared fields.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Presentation.ViewModels;

namespace Aftermath.Client.GamePlay.Commands
{
    /// <summary>
    /// Closes the reconnecting screen once reconnecting has stopped.
    /// </summary>
    public sealed class HideReconnectingScreenCommand : ReconnectingScreenCommand
    {
        /// <summary>
        /// Passes the screen and model to the base, which stores them.
        /// </summary>
        public HideReconnectingScreenCommand( ReconnectingToGameServerScreen reconnectingToGameServerScreen, ReconnectingModel reconnectingModel )
            : base( reconnectingToGameServerScreen, reconnectingModel )
        {
        }

        /// <summary>
        /// The screen is cast to IView to reach Hide through that interface.
        /// </summary>
        public override void Execute()
        {
            ((IView)ReconnectingToGameServerScreen).Hide();
        }
    }
}
