/*
 * Creates a slide GameObject from a slide index and its view model.
 */
using Aftermath.Client.Presentation.ViewModels;
using UnityEngine;

namespace Aftermath.Client.Views.UI.Factories {
    public interface ITutorialSlideViewFactory {
        GameObject Create(int slideIndex, TutorialSlideViewModel viewModel);
    }
}
