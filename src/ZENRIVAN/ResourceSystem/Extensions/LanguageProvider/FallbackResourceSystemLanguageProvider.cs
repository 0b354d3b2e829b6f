/*
 * Combines two ResourceSystemLanguageProvider instances built from the same arguments: a default
 * one and a main one. Initialize sets up default first, then main, and reports failures from both
 * in one exception. A failed main provider is reset, so queries fall back to default. Localization
 * loads use main while it is initialized. They retry on default when main fails for a language
 * default knows, and raise MainProviderErrorOccured.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZENRIVAN.Common.Localization;
using ZENRIVAN.Common.Responses;
using ZENRIVAN.Common.Responses.Extensions;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.ResourceProviders.ExternalResourceProvider.Infrastructure;

namespace ZENRIVAN.ResourceSystem.Extensions.LanguageProvider {
  public class FallbackResourceSystemLanguageProvider : ILanguageProvider {
    /// <summary>
    /// Raised with the language key and error each time a main load fails and default is used
    /// instead.
    /// </summary>
    public event Action<string, Exception> MainProviderErrorOccured;

    public ResourceSystemLanguageProvider DefaultLanguageProvider { get; private set; }
    public ResourceSystemLanguageProvider MainLanguageProvider { get; private set; }

    public FallbackResourceSystemLanguageProvider(
      ResourceSystem resourceSystem,
      IResourceCreator manifestCreator,
      IResourceCreator localizationTableCreator) {
      MainLanguageProvider = new ResourceSystemLanguageProvider(resourceSystem, manifestCreator, localizationTableCreator);
      // Both instances get the same resource system and creators; they differ only by the manifest
      // content and load mode given later.
      DefaultLanguageProvider = new ResourceSystemLanguageProvider(resourceSystem, manifestCreator, localizationTableCreator);
    }

    public void Initialize(
      CustomLoadableContent defaultLocalizationManifestContent,
      CustomLoadableContent mainLocalizationManifestContent,
      LoadMode mainProviderLoadMode,
      Action<SimpleResponse> onResponse) {
      DefaultLanguageProvider.Initialize(defaultLocalizationManifestContent, defaultProviderInitializationResponse => {
        // Only main gets the caller's load mode; default keeps the Normal mode from its
        // constructor.
        MainLanguageProvider.LoadMode = mainProviderLoadMode;
        MainLanguageProvider.Initialize(mainLocalizationManifestContent, mainProviderInitializationResponse => {
          StringBuilder errorBuilder = new StringBuilder();
          if (mainProviderInitializationResponse.HasErrors) {
            // Null content makes main run Reset and clear IsInitialized, so GetLanguageProvider
            // and LoadLocalization switch to default.
            MainLanguageProvider.Initialize((CustomLoadableContent) null, response => {
              // no action needed
            });
            string error = string.Format("Main provider initialization error. Main language provider reseted. Error : {0}", mainProviderInitializationResponse.Error);
            errorBuilder.AppendLine(error);
          }

          if (defaultProviderInitializationResponse.HasErrors) {
            string error = string.Format("Default provider initialization error: {0}", defaultProviderInitializationResponse.Error);
            errorBuilder.AppendLine(error);
          }

          // Success is reported only when neither provider failed; main still initializes even if
          // default failed.
          if (errorBuilder.Length > 0)
            onResponse.Call(new Exception(errorBuilder.ToString()));
          else
            onResponse.Call();
        });
      });
    }

    public void LoadLocalization(string languageKey, Action<ObjectResponse<LocalizationTable>> onResponse) {
      if (MainLanguageProvider.IsInitialized) {
        MainLanguageProvider.LoadLocalization(languageKey,
          mainProviderResponse => {
            // Main's result passes through when it succeeded or when default lacks the language
            // anyway, e.g. main fails for "fr" and default's manifest has no "fr", so the caller
            // gets main's error.
            if (mainProviderResponse.Success || !DefaultLanguageProvider.IsSupportedLanguage(languageKey)) {
              onResponse(mainProviderResponse);
            }
            else {
              OnMainProviderErrorOccured(languageKey, mainProviderResponse.Error);
              DefaultLanguageProvider.LoadLocalization(
                languageKey,
                onResponse);
            }
          });
      }
      else {
        // With main not initialized, default handles the request and its own errors pass through
        // unchanged.
        DefaultLanguageProvider.LoadLocalization(
          languageKey,
          onResponse);
      }
    }

    public HashSet<string> GetSupportedLanguages() {
      return GetLanguageProvider().GetSupportedLanguages();
    }

    public bool IsSupportedLanguage(string languageKey) {
      return GetLanguageProvider().IsSupportedLanguage(languageKey);
    }

    private ResourceSystemLanguageProvider GetLanguageProvider() {
      // Main wins whenever it is initialized, so supported-language answers follow the manifest
      // that localization loads will use.
      return MainLanguageProvider.IsInitialized ? MainLanguageProvider : DefaultLanguageProvider;
    }

    protected virtual void OnMainProviderErrorOccured(string language, Exception exception) {
      // Copied to a local so the null check and the call use the same delegate.
      Action<string, Exception> handler = MainProviderErrorOccured;
      if (handler != null) handler(language, exception);
    }

    public void SetLocalizationProvider(LocalizationProvider localizationProvider) {
      // Both providers see the same LocalizationProvider, so either can reuse a table already held
      // there.
      MainLanguageProvider.LocalizationProvider = localizationProvider;
      DefaultLanguageProvider.LocalizationProvider = localizationProvider;
    }
  }
}
