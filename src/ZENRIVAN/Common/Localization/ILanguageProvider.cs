using System;
using System.Collections.Generic;
using ZENRIVAN.Common.Responses;

namespace ZENRIVAN.Common.Localization
{
    /// <summary>
    /// Source of localization tables for the languages it knows.
    /// </summary>
    public interface ILanguageProvider
    {
        void LoadLocalization(string languageKey, Action<ObjectResponse<LocalizationTable>> onResponse);
        HashSet<string> GetSupportedLanguages();
        bool IsSupportedLanguage(string languageKey);
    }
}
