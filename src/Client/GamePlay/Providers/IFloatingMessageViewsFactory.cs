/*
 * Creates a floating message view bound to the given view model.
 */
using Aftermath.Client.GamePlay.Views.FloatingMessages;

namespace Aftermath.Client.GamePlay.Providers
{
    public interface IFloatingMessageViewsFactory
    {
        FloatingMessageView CreateView(Aftermath.Client.Presentation.ViewModels.FloatingMessageViewModel viewModel);
    }
}
