/*
 * Supplies the parsed client meta config. The first LoadServerConfig sends the locally stored hash
 * to the remote storage. A reply with new bytes is cached locally, while a null reply means the
 * local copy is reused. Either way the bytes are gunzipped, parsed as ClientMetaConfig, kept, and
 * dispatched through the loaded action. Once a config has been parsed, later calls dispatch it
 * right away.
 */
using System;
using Aftermath.Client.Signals.ServerConfigs;
using Google.Protobuf;
using Ionic.Zlib;
using com.solvovel.aftermath.gameconfig.model.client.transport;

namespace Aftermath.Client.Services.ServerConfigs
{
    public sealed class ServerConfigProvider : IServerConfigProvider
    {
        private readonly IServerConfigLoadedAction   _serverConfigLoadedAction;
        private readonly IServerConfigRemoteStorage  _serverConfigRemoteStorage;
        private readonly IServerConfigLocalStorage   _serverConfigLocalStorage;
        private          ClientMetaConfig            _clientMetaConfig;

        public ServerConfigProvider(IServerConfigRemoteStorage serverConfigRemoteStorage,
                                    IServerConfigLocalStorage serverConfigLocalStorage,
                                    IServerConfigLoadedAction serverConfigLoadedAction)
        {
            _serverConfigRemoteStorage = serverConfigRemoteStorage;
            _serverConfigLocalStorage  = serverConfigLocalStorage;
            _serverConfigLoadedAction  = serverConfigLoadedAction;
        }

        public void LoadServerConfig()
        {
            // A call made before the first reply arrives still sees null here, so it sends another
            // request with its own subscription.
            if (_clientMetaConfig == null)
            {
                ConfigHash localHash;
                // Only the out hash is used here; the returned bytes are ignored, though the call
                // also fills the local storage's memory copy.
                _serverConfigLocalStorage.LoadServerConfig(out localHash);
                _serverConfigRemoteStorage.OnConfigLoaded += OnLoadFromRemoteStorage;
                _serverConfigRemoteStorage.LoadServerConfig(localHash);
            }
            else
            {
                _serverConfigLoadedAction.Dispatch(_clientMetaConfig);
            }
        }
        
        private void OnLoadFromRemoteStorage(ByteString byteString, ConfigHash configHash)
        {
            // Unsubscribes first, so each subscription handles exactly one reply.
            _serverConfigRemoteStorage.OnConfigLoaded -= OnLoadFromRemoteStorage;
            var configBytesCompressed = byteString;
            
            if (byteString != null)
            {
                _serverConfigLocalStorage.CacheConfig(byteString, configHash);
            }
            else
            {
                // Null bytes mean the server sent no update for the hash it was given, so the
                // locally stored copy is read back instead.
                configBytesCompressed = _serverConfigLocalStorage.LoadServerConfig(out configHash);
            }

            try
            {
                // Both received and stored bytes are gzip-compressed; UncompressBuffer inflates
                // them fully before protobuf parsing.
                var buffer = GZipStream.UncompressBuffer(configBytesCompressed.ToByteArray());
                _clientMetaConfig = ClientMetaConfig.Parser.ParseFrom(buffer);
            }
            catch (Exception)
            {
                throw;
            }
            
            _serverConfigLoadedAction.Dispatch(_clientMetaConfig);
        }
        
    }
}
