/*
 * Stores one compressed server config and its hash in PlayerPrefs: the bytes as Base64 text under
 * one key and the hash under another. The last loaded or cached pair is also kept in memory, so
 * later loads skip PlayerPrefs.
 */
using Google.Protobuf;
using UnityEngine;

namespace Aftermath.Client.Services.ServerConfigs
{
    public sealed class ServerConfigLocalStorage : IServerConfigLocalStorage
    {
        private ByteString _cachedConfig;
        private ConfigHash _cachedHash;
        
        public ByteString LoadServerConfig(out ConfigHash hash)
        {
            // Presence is judged by the hash key alone. When nothing is stored, both outputs are
            // null and nothing is cached, so the next call checks PlayerPrefs again.
            if (_cachedConfig == null)
            {
                if (PlayerPrefs.HasKey("serverConfigHash"))
                {
                    hash = new ConfigHash {Value = PlayerPrefs.GetString("serverConfigHash")};
                    var data = PlayerPrefs.GetString("serverConfigData");
                    var config = ByteString.FromBase64(data);
                    _cachedConfig = config;
                    _cachedHash = hash;
                    return config;
                }
                else
                {
                    hash = null;
                    return null;
                }
            }
            
            hash = _cachedHash;
            return _cachedConfig;
        }

        /// <summary>
        /// config and hash must both be non-null, since both are read here; the memory copy is
        /// replaced so the next load returns this pair.
        /// </summary>
        public void CacheConfig(ByteString config, ConfigHash hash)
        {
            var serializedData = config.ToBase64();
            PlayerPrefs.SetString("serverConfigData", serializedData);
            PlayerPrefs.SetString("serverConfigHash", hash.Value);
            _cachedHash = hash;
            _cachedConfig = config;
        }
    }
}
