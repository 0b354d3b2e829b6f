/*
 * Holds a default language, a forced language and the list of supported languages, all set in the
 * inspector.
 */
using Aftermath.Client.GamePlay.Services;
using System;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "LocalizationConfig",
                   menuName = "Configs/Localization Config")]
  public class LocalizationConfig : ScriptableObject
  {
    [SerializeField] private string _defaultLanguage;
    [SerializeField] private string _forceLanguage;
    [SerializeField] private string[] _supportedLanguages;

    public string DefaultLanguage
    {
      get { return _defaultLanguage; }
    }

    public string ForceLanguage
    {
      get { return _forceLanguage; }
    }

    /// <summary>
    /// Array.IndexOf uses string equality, so the match is exact and case-sensitive. A null
    /// language matches only a null entry.
    /// </summary>
    public bool IsLanguageSupported(string language)
    {
      return Array.IndexOf(_supportedLanguages, language) != -1;
    }
  }
}
