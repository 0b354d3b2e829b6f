/*
 * Loads a localization manifest through the resource system's ExternalResourceProvider, indexes
 * its languages, and loads localization tables per language on request. Initialize must finish
 * before LoadLocalization. It stores the manifest, moves each language's download URL onto the
 * manifest's scheme, host and port, and fills a lowercase key map and the supported-language set.
 * LoadLocalization reuses a table already held by the LocalizationProvider when its hash matches,
 * and downloads it otherwise. When TryToLoadOldVersionOnError is set, it can fall back to an older
 * cached file.
 */
using System;
using System.Collections.Generic;
using ZENRIVAN.Common.Localization;
using ZENRIVAN.Common.Responses;
using ZENRIVAN.Common.Responses.Extensions;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.DefaultImplementations;
using ZENRIVAN.ResourceSystem.Infrastructure;
using ZENRIVAN.ResourceSystem.ResourceProviders.ExternalResourceProvider;
using ZENRIVAN.ResourceSystem.ResourceProviders.ExternalResourceProvider.Infrastructure;
using UnityEngine;

namespace ZENRIVAN.ResourceSystem.Extensions.LanguageProvider {
  public class ResourceSystemLanguageProvider : ILanguageProvider {
    private readonly ExternalResourceProvider _externalResourceProvider;
    /// <summary>
    /// Maps lowercased, trimmed names to the names as written in the manifest, so " EN " and "en"
    /// both find an entry named "En".
    /// </summary>
    private readonly Dictionary<string, string> _languageKeys;
    /// <summary>
    /// Holds the manifest's own spellings; GetSupportedLanguages returns this instance itself, so
    /// callers share it.
    /// </summary>
    private readonly HashSet<string> _supportedLanguages;

    public bool IsInitialized { get; private set; }
    public LoadMode LoadMode { get; set; }
    public bool TryToLoadOldVersionOnError { get; set; }

    public LocalizationManifest LocalizationManifest { get; private set; }
    public CustomLoadableContent LocalizationManifestContent { get; private set; }
    public LocalizationProvider LocalizationProvider { get; set; }

    public ResourceSystemLanguageProvider(ResourceSystem resourceSystem,
      IResourceCreator manifestCreator,
      IResourceCreator localizationTableCreator,
      bool tryLoadOldVersionOnError = false,
      LoadMode loadMode = LoadMode.Normal) {
      if (resourceSystem == null)
        throw new ArgumentNullException("resourceSystem");
      // Creators for the manifest and table types are registered here, before any LoadExternal of
      // those types.
      _externalResourceProvider = resourceSystem.GetResourceProvider<ExternalResourceProvider>();
      _languageKeys = new Dictionary<string, string>();
      _supportedLanguages = new HashSet<string>();
      _externalResourceProvider.SetResourceCreator<LocalizationManifest>(manifestCreator);
      _externalResourceProvider.SetResourceCreator<LocalizationTable>(localizationTableCreator);
      TryToLoadOldVersionOnError = tryLoadOldVersionOnError;
      LoadMode = loadMode;
    }

    public void Initialize(string localizationManifestUrl, Action<SimpleResponse> onResponse) {
      // Throws when a non-empty URL lacks a hashCode parameter; an empty URL gives content rather
      // than a reset.
      CustomLoadableContent content = LocalizationManifest.GetLocalizationManifestContent(localizationManifestUrl);
      Initialize(content, onResponse);
    }

    public void Initialize(CustomLoadableContent localizationManifestContent, Action<SimpleResponse> onResponse) {
      // Null content clears state and reports success, which the fallback provider uses to disable
      // a failed main provider.
      if (localizationManifestContent == null) {
        Reset();
        onResponse.Call();
        return;
      }

      // Shared by the reuse and download paths; IsInitialized is set only after InitializeManifest
      // finishes, then onResponse is called.
      Action<LocalizationManifest> onManifestLoad = manifest => {
        LocalizationManifest = manifest;
        LocalizationManifestContent = localizationManifestContent;
        InitializeManifest();
        IsInitialized = true;
        onResponse.Call();
      };

      // A matching hash skips the download but still reruns InitializeManifest, which rebuilds the
      // key map and set from the stored manifest.
      if (IsInitialized && LocalizationManifestContent.HashCode == localizationManifestContent.HashCode) {
        onManifestLoad(LocalizationManifest);
        return;
      }

      _externalResourceProvider.LoadExternal<CustomLoadableContent, LocalizationManifest>(localizationManifestContent, loadManifestResponse => {
          // On failure the previous manifest and IsInitialized are left as they were.
          if (loadManifestResponse.HasErrors) {
            onResponse.Call(loadManifestResponse.Error);
            return;
          }
          onManifestLoad(loadManifestResponse.Object);
        }, null, RequestPriority.Primary, LoadMode);
    }

    public void LoadLocalization(string languageKey, Action<ObjectResponse<LocalizationTable>> onResponse) {
      if (!IsInitialized) {
        onResponse.Call(new Exception("Language provider is not initialized"));
        return;
      }

      LanguageInfo languageInfo;
      string language;
      // A key missing from the map, or whose manifest name has no entry, fails here without
      // starting any load.
      if (!_languageKeys.TryGetValue(languageKey.ToLower().Trim(), out language) || !LocalizationManifest.TryGetValue(language, out languageInfo)) {
        onResponse.Call(new Exception(string.Format("Language with key '{0}' doesn't exist in language manifest", languageKey)));
        return;
      }

      LoadOrUseExistingLanguage(languageInfo,
        resourceSystemLocalizationTable => { onResponse.Call<LocalizationTable>(resourceSystemLocalizationTable); },
        exception => {
          // The cached older version is tried only when enabled; if it also fails, the caller gets
          // the original error, not the cached one's.
          if (TryToLoadOldVersionOnError) {
            LanguageInfo cachedVersionLanguageInfo = GetCachedVersion(languageInfo);
            if (cachedVersionLanguageInfo != null) {
              LoadOrUseExistingLanguage(cachedVersionLanguageInfo,
                resourceSystemLocalizationTable => { onResponse.Call<LocalizationTable>(resourceSystemLocalizationTable); },
                oldVersionLoadException => { onResponse.Call(exception); });
              return;
            }
          }
          onResponse.Call(exception);
        });
    }

    public HashSet<string> GetSupportedLanguages() {
      return _supportedLanguages;
    }

    public bool IsSupportedLanguage(string languageKey) {
      // Unlike LoadLocalization, null or empty keys throw here instead of yielding false.
      if (string.IsNullOrEmpty(languageKey))
        throw new ArgumentNullException("languageKey");

      languageKey = languageKey.ToLower().Trim();
      return _languageKeys.ContainsKey(languageKey);
    }

    public void Reset() {
      IsInitialized = false;
      // Clears the key map so IsSupportedLanguage answers false until the next Initialize.
      _languageKeys.Clear();
      LocalizationManifest = null;
      LocalizationManifestContent = null;
    }

    private void InitializeManifest(string host = null) {
      _languageKeys.Clear();
      _supportedLanguages.Clear();

      // With no host argument, the manifest's own download URL supplies the host.
      host = string.IsNullOrEmpty(host) ? LocalizationManifestContent.DownloadUrl : host;
      UriBuilder hostBuilder = null;
      if (!string.IsNullOrEmpty(host))
        try {
          Uri hostUri = new Uri(host);
          // Path of the manifest URL is not carried over; only scheme, host and port are.
          hostBuilder = new UriBuilder(hostUri.Scheme, hostUri.Host, hostUri.Port);
        }
        catch (Exception ex) {
          // An unparsable host is logged and leaves hostBuilder null, so every language URL is
          // kept as it is.
          Debug.LogException(ex);
        }

      foreach (LanguageInfo languageInfo in LocalizationManifest.Values) {
        if (hostBuilder != null && !string.IsNullOrEmpty(languageInfo.DownloadUrl)) {
          try {
            // An entry with path /lang/en.json and query v=3 keeps that path and query but takes
            // the manifest's scheme, host and port; a relative entry uses its whole text as path
            // and query.
            Uri downloadUri = new Uri(languageInfo.DownloadUrl, UriKind.RelativeOrAbsolute);
            string pathAndQuery = downloadUri.IsAbsoluteUri
              ? downloadUri.PathAndQuery
              : downloadUri.OriginalString;
            // The query is split off first because a '?' assigned to UriBuilder.Path would be
            // escaped into the path.
            int queryIndex = pathAndQuery.IndexOf('?');
            hostBuilder.Path = queryIndex < 0 ? pathAndQuery : pathAndQuery.Substring(0, queryIndex);
            // The leading '?' is dropped because the UriBuilder.Query setter adds its own.
            hostBuilder.Query = queryIndex < 0 ? string.Empty : pathAndQuery.Substring(queryIndex + 1);
            // Path and Query are both reassigned on each pass, so the reused builder carries
            // nothing over from the previous entry; the rewrite changes the LanguageInfo inside
            // the manifest itself.
            languageInfo.DownloadUrl = hostBuilder.ToString();
          }
          catch (Exception ex) {
            Debug.LogException(ex);
          }
        }

        string language = languageInfo.Language;
        // Dictionary.Add throws if two manifest names normalize to the same key, such as "EN" and
        // "en".
        _languageKeys.Add(language.ToLower().Trim(), language);
        _supportedLanguages.Add(language);
      }
    }

    private void LoadOrUseExistingLanguage(LanguageInfo languageInfo, Action<ResourceSystemLocalizationTable> onSuccess, Action<Exception> onError) {
      ResourceSystemLocalizationTable languageFromProvider = GetLanguageFromProvider(languageInfo.Language);

      // A table already active in the LocalizationProvider is reused only if its hash equals the
      // requested one; any mismatch forces a download.
      if (languageFromProvider != null && languageFromProvider.LanguageInfo.HashCode == languageInfo.HashCode) {
        onSuccess.Invoke(languageFromProvider);
        return;
      }

      _externalResourceProvider.LoadExternal<LanguageInfo, ZENRIVAN.Common.Localization.LocalizationTable>(languageInfo, response => {
        if (response.HasErrors) {
          onError.Invoke(response.Error);
          return;
        }

        ZENRIVAN.Common.Localization.LocalizationTable localizationTable = response.Object;
        // Each download is wrapped with the LanguageInfo it came from, so the hash check above can
        // recognize it on a later request.
        ResourceSystemLocalizationTable resourceSystemLocalizationTable = new ResourceSystemLocalizationTable(localizationTable, languageInfo);
        onSuccess.Invoke(resourceSystemLocalizationTable);
      }, null, RequestPriority.Primary, LoadMode);
    }

    private LanguageInfo GetCachedVersion(LanguageInfo languageInfo) {
      // Copy with the same language and URL, used to query the cache; its hash is filled in only
      // if a cached version is found.
      LanguageInfo cachedVersionLanguageInfo = new LanguageInfo(languageInfo.Language, languageInfo.DownloadUrl, string.Empty);

      if (!_externalResourceProvider.IsInCache(cachedVersionLanguageInfo))
        return null;

      // Only the concrete FileCache can report a cached version; any other cache type gives no
      // fallback.
      FileCache fileCache = _externalResourceProvider.FileCache as FileCache;
      if (fileCache == null)
        return null;

      ZENRIVAN.ResourceSystem.Common.FileInfo fileInfo = _externalResourceProvider.FileCacheFileInfoProvider.GetFileInfo(cachedVersionLanguageInfo);
      ZENRIVAN.ResourceSystem.Common.FileInfo cachedFileInfo = fileCache.GetCachedVersion(fileInfo);
      if (cachedFileInfo == null)
        return null;

      // The returned entry carries the cached file's hash, so LoadOrUseExistingLanguage compares
      // and loads against that version.
      cachedVersionLanguageInfo.HashCode = cachedFileInfo.HashCode;

      return cachedVersionLanguageInfo;
    }

    private ResourceSystemLocalizationTable GetLanguageFromProvider(string languageKey) {
      if (LocalizationProvider == null)
        return null;

      ResourceSystemLocalizationTable result = null;
      // Only the provider's current and default languages are checked, by exact name; any other
      // language returns null.
      if (LocalizationProvider.Language == languageKey)
        result = LocalizationProvider.LanguageLocalizations as ResourceSystemLocalizationTable;
      else if (LocalizationProvider.DefaultLanguage == languageKey)
        result = LocalizationProvider.DefaultLocalizations as ResourceSystemLocalizationTable;

      return result;
    }
  }
}
