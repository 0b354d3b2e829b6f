using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.GamePlay.Commands
{
    /// <summary>
    /// Base of the commands that show or hide the reconnecting screen; holds the screen and its model.
    /// </summary>
    public abstract class ReconnectingScreenCommand : ICommand
    {
        protected readonly ReconnectingToGameServerScreen ReconnectingToGameServerScreen;
        protected readonly ReconnectingModel ReconnectingModel;

        protected ReconnectingScreenCommand(ReconnectingToGameServerScreen reconnectingToGameServerScreen, ReconnectingModel reconnectingModel)
        {
            ReconnectingToGameServerScreen = reconnectingToGameServerScreen;
            ReconnectingModel = reconnectingModel;
        }

        public abstract void Execute();
    }
}
