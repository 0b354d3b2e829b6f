/*
 * Localized text whose key is set from code. Changing Key refreshes the Text at once, and a null
 * key shows an empty string.
 */
namespace Aftermath.Client.Views.UI.Components.Localization
{
    public sealed class DynamicTextLocalizer : Localizer
    {
        private string _key;

        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                // Assigning the same key again triggers no lookup.
                if (_key != value)
                {
                    _key = value;
                    OnTextInvalidated();
                }
            }
        }

        protected override string GetText()
        {
            return _key != null ? LocalizationService.GetString(_key) : string.Empty;
        }
    }
}
