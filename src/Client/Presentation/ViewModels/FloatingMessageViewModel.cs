/*
 * Gives a floating message its text and color by looking up the message type in the presentation
 * config on each UpdateModel. Both values come entirely from that config entry; the model supplies
 * only the type. LocalizationService is exposed to the binding layer alongside Text.
 */
using Aftermath.Client.Models;
using Assets.Aftermath.Code.ClientConfigs;
using Aftermath.Client.Services.Localization;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class FloatingMessageViewModel : Aftermath.IoC.View.ViewModel<FloatingMessageModel>
    {
        public sealed class Factory : Zenject.Factory<FloatingMessageViewModel> { }

        private readonly FloatingMessagesPresentationConfig _floatingMessagesPresentationConfig;
        private readonly ILocalizationService _localizationService;

        [Binding]
        public string Text { get; private set; }

        [Binding]
        public UnityEngine.Color Color { get; private set; }

        [Binding]
        public ILocalizationService LocalizationService
        {
            get { return _localizationService; }
        }

        public FloatingMessageViewModel(FloatingMessagesPresentationConfig floatingMessagesPresentationConfig, ILocalizationService localizationService)
        {
            _floatingMessagesPresentationConfig = floatingMessagesPresentationConfig;
            _localizationService = localizationService;
        }

        public override void UpdateModel(FloatingMessageModel model)
        {
            base.UpdateModel(model);

            // Only the model's Type is read, so messages of the same type always show the same
            // text and color.
            var info = _floatingMessagesPresentationConfig.GetFloatingMessageInfo(Model.Type);

            Text = info.Text;
            Color = info.Color;

            // Text and Color are recomputed together and announced in one notification.
            OnPropertiesChanged("Text", "Color");
        }
    }
}
