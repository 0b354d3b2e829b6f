/*
 * Shows the localized string for a key set in the Inspector. It refreshes when the service is
 * assigned.
 */
using UnityEngine;


namespace Aftermath.Client.Views.UI.Components.Localization
{
    public sealed class StaticTextLocalizer : Localizer
    {
        [SerializeField]
        private string _key;

        protected override string GetText()
        {
            return LocalizationService.GetString(_key);
        }
    }
}
