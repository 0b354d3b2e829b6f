/*
 * Presents an in-process server emulator as a gameplay connection. Send passes bytes straight to
 * the emulator, and packets the emulator emits come back as copied arrays through OnEvent. Connect
 * and Disconnect flip IsOpen, raise the connection events, and start or stop the emulator.
 */
using System;
using ExitGames.Client.Photon;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.Client.Core.Utilities;

namespace Aftermath.Client.GamePlay.LocalSimulation
{
    public sealed class GameplayLocalConnection : IGameplayConnection
    {
        private readonly IServerEmulator _emulator;

        public event Action<StatusCode> OnStatusChanged;
        public event Action OnConnect;
        public event Action OnDisconnect;
        public event Action<byte[]> OnEvent;
        
        public bool IsOpen { get; private set; }

        public GameplayLocalConnection(IServerEmulator emulator)
        {
            _emulator = emulator;
            _emulator.PacketSent += OnPacketFromServer;
        }

        void IGameplayConnection.Connect(string serverAddress, string applicationName)
        {
            // Listeners hear of the connection before the emulator is started.
            IsOpen = true;
            OnConnect.SafeInvoke();
            OnStatusChanged.SafeInvoke(StatusCode.Connect);
            _emulator.Start();
        }

        void IGameplayConnection.Disconnect()
        {
            IsOpen = false;
            OnStatusChanged.SafeInvoke(StatusCode.Disconnect);
            OnDisconnect.SafeInvoke();
            _emulator.Stop();
        }

        void IGameplayConnection.Send(byte[] data)
        {
            _emulator.Receive(data);
        }

        /// <summary>
        /// There is nothing to pump here: outgoing data reaches the emulator inside Send, and
        /// incoming data arrives through the PacketSent event.
        /// </summary>
        void IGameplayConnection.HandleIncomingTraffic()
        {
        }

        void IGameplayConnection.SendOutgoingTraffic()
        {
        }

        /// <summary>
        /// OnDisconnect is left subscribed, so the Disconnect call at the end still raises it while
        /// the other events are already cleared.
        /// </summary>
        void IDisposable.Dispose()
        {
            _emulator.PacketSent -= OnPacketFromServer;
            OnStatusChanged = null;
            OnEvent = null;
            OnConnect = null;
            ((IGameplayConnection) this).Disconnect();
        }

        private void OnPacketFromServer(byte[] data, int length)
        {
            // Only the first length bytes are copied, so listeners get an array of their own.
            var packet = new byte[length];
            Array.Copy(data, packet, length);
            OnEvent.SafeInvoke(packet);
        }

    }
}
