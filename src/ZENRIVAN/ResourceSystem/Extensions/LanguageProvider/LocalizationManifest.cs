/*
 * Maps language names to their LanguageInfo entries and builds the loadable content descriptor for
 * a manifest URL. The descriptor's hash code comes from the URL's hashCode query parameter. A
 * non-empty URL must carry that parameter. A null or empty URL still yields a descriptor, under
 * the fixed key.
 */
using System;
using System.Collections.Generic;
using ZENRIVAN.Common.Extensions;
using ZENRIVAN.ResourceSystem.Common;

namespace ZENRIVAN.ResourceSystem.Extensions.LanguageProvider {
  public class LocalizationManifest : Dictionary<string, LanguageInfo> {
    public const string LoadableContentKey = "localizationManifest";

    public LocalizationManifest() {
    }

    public static CustomLoadableContent GetLocalizationManifestContent(string localizationManifestUrl) {
      string hashCode = string.Empty;

      if (!string.IsNullOrEmpty(localizationManifestUrl)) {
        Uri uri = new Uri(localizationManifestUrl);
        hashCode = uri.GetUrlParam("hashCode");
        // A non-empty URL without the parameter throws rather than producing content with no
        // version.
        if (string.IsNullOrEmpty(hashCode))
          throw new Exception("No hash code param found");
      }

      CustomLoadableContent content = new CustomLoadableContent(LoadableContentKey, localizationManifestUrl, hashCode);
      return content;
    }
  }
}
