/*
 * Connects to and disconnects from a game server by address and application name, raises events
 * for both, and exposes a string-int map.
 */
using System;
using Aftermath.Common.Packer;

namespace Aftermath.Client.GamePlay.Services
{
    public interface IGameplayConnectService
    {
        event Action OnConnect;
        event Action OnDisconnect;
        void Connect(string serverAddress, string applicationName);
        void Disconnect();
        StringIntMap StringIntMap { get; }
    }
}
