/*
 * Localization subsystem: the current Language, string lookup by key with optional format
 * arguments, and language switching reported through callbacks.
 */
using System;
using UnityEngine;

namespace Aftermath.Client.Services.Localization {
    public interface ILocalizationService : ISubSystem {
        string Language { get; }
        string GetString(string key);
        string GetString(string key, params object[] args);
        void SetLanguage(string language, Action onSuccess, Action onFailure);
    }
}
