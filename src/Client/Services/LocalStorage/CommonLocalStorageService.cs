/*
 * Caches int and string values in memory in front of PlayerPrefs and writes them back in batches.
 * Reads check the cache first, then fall back to PlayerPrefs and copy any found value into the
 * cache. Writes only touch the cache and mark it dirty. Each tick adds the frame time to an
 * accumulator, and once the interval is reached while dirty, the whole cache is written and saved.
 * Flush saves immediately, and Clear wipes both the cache and PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Services.LocalStorage
{
    public sealed class CommonLocalStorageService : IStorageService, ITickable
    {
        private delegate T ValueExtractor<out T>(string key);

        private readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
        /// <summary>
        /// Method-group delegates let the single generic GetValue call the matching PlayerPrefs
        /// getter for each value type.
        /// </summary>
        private readonly ValueExtractor<int> _intExtractor = PlayerPrefs.GetInt;
        private readonly ValueExtractor<string> _stringExtractor = PlayerPrefs.GetString;

        private bool _dirty;

        private readonly float _interval;
        private float _timeAccumulator;

        public CommonLocalStorageService(float saveIntervalSeconds)
        {
            _interval = saveIntervalSeconds;
        }

        private void SetValue<T>(IDictionary<string, T> cache, string key, T value)
        {
            cache[key] = value;
            MarkDirty();
        }

        private T GetValue<T>(IDictionary<string, T> cache, string key, T defaultValue, ValueExtractor<T> valueExtractor)
        {
            T value;
            var tryGetValue = cache.TryGetValue(key, out value);
            if (tryGetValue)
            {
                return value;
            }

            // A key found in neither the cache nor PlayerPrefs returns the default without being
            // cached, so every such read queries PlayerPrefs again.
            var hasKey = PlayerPrefs.HasKey(key);
            if (!hasKey)
            {
                return defaultValue;
            }

            // Caching a value just read from disk goes through SetValue, which marks the store
            // dirty. The next due save therefore rewrites the value even though it did not change.
            value = valueExtractor(key);
            SetValue(cache, key, value);
            return value;
        }

        private void SetInt(string key, int value)
        {
            SetValue(_ints, key, value);
        }

        public void SetBool(string key, bool value)
        {
            SetInt(key, value ? 1 : 0);
        }

        public void Clear()
        {
            _ints.Clear();
            _strings.Clear();

            // DeleteAll removes every PlayerPrefs key, including keys this service never cached.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }

        private void SetString(string key, string value)
        {
            SetValue(_strings, key, value);
        }

        private int GetInt(string key, int defaultValue)
        {
            return GetValue(_ints, key, defaultValue, _intExtractor);
        }

        public bool GetBool(string key)
        {
            // Only a stored 1 reads as true. A stored 2, a 0 or a missing key all give false.
            return GetInt(key, 0) == 1;
        }

        public bool GetBool(string key, bool defaultValue)
        {
            // A missing key with a default of true makes GetInt return 1, so the result is true.
            return GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        private string GetString(string key, string defaultValue)
        {
            return GetValue(_strings, key, defaultValue, _stringExtractor);
        }

        private void MarkDirty()
        {
            _dirty = true;
        }

        private void TrySave()
        {
            // Both conditions must hold. With a 5-second interval, a change made at 2 s is saved
            // on the first tick at or after 5 s. Because the accumulator keeps growing while
            // nothing is dirty, the first change after a long idle period is saved on the very
            // next tick.
            var notTimeToSaveYet = _timeAccumulator < _interval || _dirty == false;
            if (notTimeToSaveYet)
            {
                return;
            }

            SaveToDisk();
            _timeAccumulator = 0;
        }

        private void SaveToDisk()
        {
            // The entire cache is written, not just the keys changed since the last save.
            foreach (var pair in _ints)
            {
                PlayerPrefs.SetInt(pair.Key, pair.Value);
            }

            foreach (var pair in _strings)
            {
                PlayerPrefs.SetString(pair.Key, pair.Value);
            }

            PlayerPrefs.Save();

            _dirty = false;
        }

        void IStorageService.SetString(string key, string value)
        {
            SetString(key, value);
        }

        void IStorageService.SetInt(string key, int value)
        {
            SetInt(key, value);
        }

        string IStorageService.GetString(string key)
        {
            return GetString(key, null);
        }

        string IStorageService.GetString(string key, string defaultValue)
        {
            return GetString(key, defaultValue);
        }

        int IStorageService.GetInt(string key)
        {
            return GetInt(key, 0);
        }

        int IStorageService.GetInt(string key, int defaultValue)
        {
            return GetInt(key, defaultValue);
        }

        void IStorageService.Flush()
        {
            // Flush does not reset the accumulator. With dirty now false, the next periodic save
            // waits for another change.
            SaveToDisk();
        }

        void ITickable.Tick()
        {
            _timeAccumulator += Time.deltaTime;

            TrySave();
        }
    }
}
