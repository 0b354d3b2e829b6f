/*
 * When executed, shows the coming-soon window. No model is updated and the current window is left
 * as it is.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using Presentation.ViewModels.Windows;
    using Core.Presentation;

    public class OpenComingSoonWindowCommand : ICommand
    {
        private readonly IView _comingSoonWindow;
        
        public OpenComingSoonWindowCommand(ComingSoonWindow comingSoonWindow)
        {
            _comingSoonWindow = comingSoonWindow;
        }

        public void Execute()
        {
            _comingSoonWindow.Show();
        }
    }
}
