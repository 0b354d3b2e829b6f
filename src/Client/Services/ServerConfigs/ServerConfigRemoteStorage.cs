/*
 * Asks the meta service for the config, sending the caller's current hash, and turns the reply
 * into OnConfigLoaded. The event carries the new config bytes and their hash when the server sends
 * an update, or two nulls when it does not. Error replies raise nothing, so a subscriber waiting
 * on the event receives no call.
 */
using System;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Services.Network;
using Google.Protobuf;

namespace Aftermath.Client.Services.ServerConfigs
{
    public sealed class ServerConfigRemoteStorage : IServerConfigRemoteStorage
    {
        private readonly IProtoRestService _metaService;

        public ServerConfigRemoteStorage(IProtoRestService metaService)
        {
            _metaService = metaService;
        }

        public event Action<ByteString, ConfigHash> OnConfigLoaded;
        
        public void LoadServerConfig(ConfigHash hash)
        {
            // hash may be null when nothing is stored locally; the request is built the same way
            // in both cases.
            _metaService.Request(new ClientToServer()
                                 {
                                     Request = new RequestEnvelope()
                                               {
                                                   GetConfig = new GetConfigRequest()
                                                               {
                                                                   CurrentHash = hash,
                                                               }
                                               }
                                 }, OnServerResponse);
        }

        private void OnServerResponse(ServerToClient message)
        {
            var error = message.Response.Error;
            // On error the event is not raised, so ServerConfigProvider stays subscribed and never
            // dispatches for this request.
            if(error != null)
            {
                return;
            }

            var meta = message.Response.Success.GetConfig;

            if (meta.Update != null)
            {
                OnConfigLoaded?.SafeInvoke(meta.Update.Config, meta.Update.Hash);
            }
            else
            {
                // Two nulls tell the listener to fall back to its local copy.
                OnConfigLoaded?.SafeInvoke(null, null);
            }
        }
    }
}
