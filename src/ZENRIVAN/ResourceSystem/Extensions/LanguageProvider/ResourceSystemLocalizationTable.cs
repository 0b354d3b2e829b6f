/*
 * Copies every entry of a loaded table into a new table that also keeps its LanguageInfo, whose
 * hash lets a later request recognize it.
 */
using ZENRIVAN.Common.Localization;

namespace ZENRIVAN.ResourceSystem.Extensions.LanguageProvider {
  public class ResourceSystemLocalizationTable : LocalizationTable {
    public LanguageInfo LanguageInfo { get; private set; }

    public ResourceSystemLocalizationTable(LocalizationTable localizationTable, LanguageInfo languageInfo) {
      LanguageInfo = languageInfo;

      foreach (var pair in localizationTable) {
        Add(pair.Key, pair.Value);
      }
    }
  }
}
