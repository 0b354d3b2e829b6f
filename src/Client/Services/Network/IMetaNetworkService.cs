/*
 * Sends ClientToServer requests with a callback for the ServerToClient reply and returns an int;
 * also exposes status events, start, shutdown, reset and connection setup.
 */
using System;

namespace Aftermath.Client.Services.Network {

    public interface IMetaNetworkService {
        bool IsServiceDown { get; }
        event Action<bool> StatusChanged;
        int Request(ClientToServer requestMessage, Action<ServerToClient> responseCallback, bool sendAnyways);        
        void StartMetaService();
        void ShutDownMetaService();
        void ResetService();
        void SetMetaConnection(IMetaConnection metaConnection);
    }
}
