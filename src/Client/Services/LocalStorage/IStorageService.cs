/*
 * Key-value local storage for strings, ints and bools. Each getter has an overload that takes a
 * fallback default, and Clear and Flush act on the whole store.
 */
namespace Aftermath.Client.Services.LocalStorage {
    public interface IStorageService {
        void Clear();
        void SetString(string key, string value);
        void SetInt(string key, int value);
        void SetBool(string key, bool value);
        string GetString(string key);
        string GetString(string key, string defaultValue);
        int GetInt(string key);
        int GetInt(string key, int defaultValue);
        bool GetBool(string key);
        bool GetBool(string key, bool defaultValue);        
        void Flush();
    }
}
