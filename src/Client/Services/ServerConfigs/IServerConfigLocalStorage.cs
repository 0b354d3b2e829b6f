/*
 * Caches a server config with its hash and loads it back.
 */
using Google.Protobuf;

namespace Aftermath.Client.Services.ServerConfigs {
    public interface IServerConfigLocalStorage {
        ByteString LoadServerConfig(out ConfigHash hash);
        void CacheConfig(ByteString config, ConfigHash hash);
    }
}
