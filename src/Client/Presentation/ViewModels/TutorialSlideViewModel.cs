/*
 * Exposes the injected localization service to a tutorial slide view for binding. It holds no
 * model and no other state.
 */
using Aftermath.Client.Services.Localization;
using Aftermath.IoC.View;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class TutorialSlideViewModel : ViewModel
    {
        private readonly ILocalizationService _localizationService;

        public TutorialSlideViewModel(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
        }

        [Binding]
        public ILocalizationService LocalizationService => _localizationService;

        public sealed class Factory : Factory<TutorialSlideViewModel>
        {
        }
    }
}
