using System.Collections.Generic;

namespace ZENRIVAN.Common.Localization
{
    /// <summary>
    /// Localized strings of one language, by key.
    /// </summary>
    public class LocalizationTable : Dictionary<string, string>
    {
    }
}
