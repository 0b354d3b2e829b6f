using System;
using System.Collections.Generic;
using ZENRIVAN.Common.Responses;
using ZENRIVAN.Common.Responses.Extensions;

namespace ZENRIVAN.Common.Localization
{
    /// <summary>
    /// Holds the tables of the current and the default language. A key missing from the current
    /// language is looked up in the default one.
    /// </summary>
    public class LocalizationProvider
    {
        private readonly ILanguageProvider _languageProvider;

        public LocalizationProvider(ILanguageProvider languageProvider)
        {
            if (languageProvider == null)
                throw new ArgumentNullException("languageProvider");
            _languageProvider = languageProvider;
        }

        public string Language { get; private set; }
        public string DefaultLanguage { get; private set; }
        public LocalizationTable LanguageLocalizations { get; private set; }
        public LocalizationTable DefaultLocalizations { get; private set; }

        public ILanguageProvider LanguageProvider
        {
            get { return _languageProvider; }
        }

        /// <summary>
        /// Loads the default table first, then the current one (the same table when both are one
        /// language). Nothing changes unless both load.
        /// </summary>
        public void Initialize(string language, string defaultLanguage, Action<SimpleResponse> onResponse)
        {
            _languageProvider.LoadLocalization(defaultLanguage, defaultResponse =>
            {
                if (defaultResponse.HasErrors)
                {
                    onResponse.Call(defaultResponse.Error);
                    return;
                }

                if (language == defaultLanguage)
                {
                    DefaultLanguage = defaultLanguage;
                    DefaultLocalizations = defaultResponse.Object;
                    Language = language;
                    LanguageLocalizations = defaultResponse.Object;
                    onResponse.Call();
                    return;
                }

                _languageProvider.LoadLocalization(language, languageResponse =>
                {
                    if (languageResponse.HasErrors)
                    {
                        onResponse.Call(languageResponse.Error);
                        return;
                    }

                    DefaultLanguage = defaultLanguage;
                    DefaultLocalizations = defaultResponse.Object;
                    Language = language;
                    LanguageLocalizations = languageResponse.Object;
                    onResponse.Call();
                });
            });
        }

        /// <summary>
        /// Switches the current language once its table is loaded; on error the old one stays.
        /// </summary>
        public void SetLanguage(string language, Action<SimpleResponse> onResponse)
        {
            _languageProvider.LoadLocalization(language, response =>
            {
                if (response.HasErrors)
                {
                    onResponse.Call(response.Error);
                    return;
                }

                Language = language;
                LanguageLocalizations = response.Object;
                onResponse.Call();
            });
        }

        public bool HasLocalization(string key)
        {
            return (LanguageLocalizations != null && LanguageLocalizations.ContainsKey(key))
                   || (DefaultLocalizations != null && DefaultLocalizations.ContainsKey(key));
        }

        /// <summary>
        /// Throws KeyNotFoundException when neither table holds the key.
        /// </summary>
        public string GetLocalization(string key)
        {
            string value;
            if (LanguageLocalizations != null && LanguageLocalizations.TryGetValue(key, out value))
                return value;
            if (DefaultLocalizations != null && DefaultLocalizations.TryGetValue(key, out value))
                return value;

            throw new KeyNotFoundException(string.Format("Localization key '{0}' not found for '{1}' nor '{2}'", key, Language, DefaultLanguage));
        }
    }
}
