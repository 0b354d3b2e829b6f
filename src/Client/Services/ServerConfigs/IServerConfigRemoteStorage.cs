/*
 * Loads the server config for a given hash and raises the bytes and the hash when loaded.
 */
using System;
using Google.Protobuf;

namespace Aftermath.Client.Services.ServerConfigs {
    public interface IServerConfigRemoteStorage {
        event Action<ByteString, ConfigHash> OnConfigLoaded;
        void LoadServerConfig(ConfigHash hash);
    }
}
