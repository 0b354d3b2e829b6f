/*
 * Base for components that fill a sibling Text with localized content. Subclasses supply GetText,
 * and OnTextInvalidated writes its result to the Text whenever the service or a subclass input
 * changes. Nothing is written while LocalizationService is null, so text appears only once the
 * service is assigned.
 */
using Aftermath.Client.Services.Localization;
using UnityEngine;
using UnityEngine.UI;


namespace Aftermath.Client.Views.UI.Components.Localization
{
    [RequireComponent(typeof(Text))]
    [DisallowMultipleComponent]
    public abstract class Localizer : MonoBehaviour
    {
        private ILocalizationService _localizationService;
        private Text _textField;

        public ILocalizationService LocalizationService
        {
            get
            {
                return _localizationService;
            }
            set
            {
                if (_localizationService != value)
                {
                    _localizationService = value;
                    OnTextInvalidated();
                }
            }
        }

        private Text TextField
        {
            // The Text is looked up once, on first use. RequireComponent ensures that one exists.
            get { return _textField ?? (_textField = GetComponent<Text>()); }
        }

        protected abstract string GetText();

        protected void OnTextInvalidated()
        {
            if (_localizationService != null)
            {
                TextField.text = GetText();
            }
        }
    }
}
