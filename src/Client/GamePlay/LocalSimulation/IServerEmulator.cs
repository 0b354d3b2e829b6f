/*
 * Emulated server for local play: Receive takes bytes, and PacketSent emits outgoing bytes with an
 * int.
 */
using System;

namespace Aftermath.Client.GamePlay.LocalSimulation
{
    public interface IServerEmulator
    {
        event Action<byte[], int> PacketSent;
        void Receive(byte[] data);
        void Start();
        void Stop();
    }
}
