/*
 * Factory that turns a CharacterViewModel into an ICharacterView, one call per view.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.ViewModels;

namespace Aftermath.Client.Views.UI.Factories {
    public interface ICharacterViewFactory {
        ICharacterView CreateView(CharacterViewModel viewModel);
    }
}
