/*
 * Meta connection ticked through Zenject's ITickable: async connect, disconnect, byte sends and
 * pings, with connect, disconnect and message events.
 */
using System;
using Zenject;

namespace Aftermath.Client.Services.Network {

    public interface IMetaConnection : IDisposable, ITickable {
        event Action OnConnect;
        event Action OnDisconnect;
        event Action<byte[]> OnMessage;

        bool Connected { get; }
        void ConnectAsync();
        void Disconnect();
        void Send(byte[] payload);
        void Ping();        
    }
}
