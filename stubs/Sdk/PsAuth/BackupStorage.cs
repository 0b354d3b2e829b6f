// Stand-in for the sign-in SDK's PS.Auth.BackupStorage (a small key-value store meant to outlive a
// reinstall). Here it is kept in the engine's PlayerPrefs under a prefix of its own.
using UnityEngine;

namespace PS.Auth
{
    public static class BackupStorage
    {
        private const string Prefix = "PS.Auth.BackupStorage.";

        /// <summary>
        /// The stored text, or null when the key was never set (or was set to null).
        /// </summary>
        public static string GetString(string key)
        {
            return PlayerPrefs.HasKey(Prefix + key) ? PlayerPrefs.GetString(Prefix + key) : null;
        }

        public static void SetString(string key, string value)
        {
            if (value == null)
            {
                PlayerPrefs.DeleteKey(Prefix + key);
            }
            else
            {
                PlayerPrefs.SetString(Prefix + key, value);
            }
            PlayerPrefs.Save();
        }
    }
}
