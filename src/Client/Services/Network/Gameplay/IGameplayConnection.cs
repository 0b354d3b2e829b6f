/*
 * Gameplay connection: it connects to a server address and application name, sends byte arrays,
 * raises received ones through OnEvent and reports Photon StatusCode changes. Handling of incoming
 * and outgoing traffic is exposed as two separate calls.
 */
using System;
using ExitGames.Client.Photon;

namespace Aftermath.Client.Services.Network.Gameplay {
    public interface IGameplayConnection : IDisposable {
        event Action<StatusCode> OnStatusChanged;
        event Action OnConnect;
        event Action OnDisconnect;
        event Action<byte[]> OnEvent;

        bool IsOpen { get; }
        void Connect(string serverAddress, string applicationName);
        void Disconnect();
        void Send(byte[] data);
        void HandleIncomingTraffic();
        void SendOutgoingTraffic();
    }
}
