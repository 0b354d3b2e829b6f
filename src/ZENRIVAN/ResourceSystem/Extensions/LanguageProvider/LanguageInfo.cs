/*
 * Describes one language's downloadable localization content; GetKey returns the language name, so
 * each entry is keyed per language.
 */
using ZENRIVAN.ResourceSystem.Common;

namespace ZENRIVAN.ResourceSystem.Extensions.LanguageProvider {
  public class LanguageInfo : LoadableContent {
    public string Language { get; private set; }

    public LanguageInfo(string language, string downloadUrl, string versionCode) : base(downloadUrl, versionCode) {
      Language = language;
    }

    public override string GetKey() {
      return Language;
    }
  }
}
