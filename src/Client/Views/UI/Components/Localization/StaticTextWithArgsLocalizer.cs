/*
 * Localized text with format arguments: the key comes from the Inspector and Args from code. The
 * text stays empty until Args is non-null.
 */
using UnityEngine;


namespace Aftermath.Client.Views.UI.Components.Localization
{
    public sealed class StaticTextWithArgsLocalizer : Localizer
    {
        [SerializeField]
        private string _key;

        private object[] _args;

        public object[] Args
        {
            get
            {
                return _args;
            }
            set
            {
                // There is no equality check, so reassigning the same array re-reads its current
                // contents.
                _args = value;
                OnTextInvalidated();
            }
        }

        protected override string GetText()
        {
            return _args != null ? LocalizationService.GetString(_key, _args) : string.Empty;
        }
    }
}
