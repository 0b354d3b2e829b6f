/*
 * Hides the HUD screen when the command runs.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.GamePlay.Commands
{
    /// <summary>
    /// Hides the HUD when gameplay is left.
    /// </summary>
    public sealed class CloseHudCommand : ICommand
    {
        /// <summary>
        /// Held as IView so Hide is called through that interface.
        /// </summary>
        private readonly IView _hudScreen;

        public CloseHudCommand(HudScreen hudScreen)
        {
            _hudScreen = hudScreen;
        }

        /// <summary>
        /// Explicit implementation, so Execute is reachable only through ICommand.
        /// </summary>
        void ICommand.Execute()
        {
            _hudScreen.Hide();
        }
    }
}
