/*
 * Emulates the match network in-process for a local match, exposing exactly one peer with address
 * 1 on the loopback IP. The match side writes into one shared 16 KiB buffer through PrepareToSend,
 * and SendPrepared raises PacketSent with it. Data pushed in through IServerEmulator.Receive is
 * queued and handed back one packet per Recv call. New and lost connections are one-shot slots:
 * GetNewConnection and GetLostConnection each return a value once and then clear it, and Start and
 * Stop refill them.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Aftermath.Client.GamePlay.LocalSimulation;
using Aftermath.Client.Services;
using Aftermath.Common.Match;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Core.Utilities;

namespace Aftermath.Client.GamePlay.LocalSimulation {
    public sealed class LocalMatchNetworkStrategy : IMatchNetwork, IServerEmulator {
        private readonly string _accountId;

        private ClientConnectionInfo _connection;
        private readonly Queue<Incoming> _incoming = new Queue<Incoming>();
        /// <summary>
        /// One buffer serves every send, so PacketSent subscribers see the same array, and the next
        /// send overwrites its contents.
        /// </summary>
        private readonly byte[] _sendBuffer = new byte[16 * 1024];
        /// <summary>
        /// 0 means no lost connection is pending; Stop sets it to 1, and GetLostConnection reads it
        /// and resets it to 0.
        /// </summary>
        private int _disconnectAddr;

        public LocalMatchNetworkStrategy(IAccountIdService accountIdService, MatchInfo matchInfo) {
            _accountId = accountIdService.Get();
            FillFakeNetworkConnections();
        }

        /// <summary>
        /// Builds the only connection, address 1 on loopback, for GetNewConnection to hand out
        /// once.
        /// </summary>
        private void FillFakeNetworkConnections() {
            _connection = new ClientConnectionInfo {
                AccountId = _accountId,
                Addr = 1,
                Ip = IPAddress.Loopback
            };
        }

        public event Action<byte[], int> PacketSent;

        /// <summary>
        /// The caller may write up to 16384 bytes from offset 0, then passes the byte count it
        /// wrote to SendPrepared.
        /// </summary>
        void IMatchNetwork.PrepareToSend(out byte[] buf, out int offset, out int len) {
            buf = _sendBuffer;
            offset = 0;
            len = _sendBuffer.Length;
        }

        void IMatchNetwork.SendPrepared(int addr, int len) {
            // Address 1 is the only peer, so a send to any other address is dropped without
            // raising the event.
            if (addr == 1) {
                PacketSent.SafeInvoke(_sendBuffer, len);
            }
        }

        void IMatchNetwork.Disconnect(int addr) {
        }

        /// <summary>
        /// Dequeues packets in FIFO order, one per call, and returns sender address 1. With an
        /// empty queue it returns 0, a null buffer and length 0.
        /// </summary>
        int IMatchNetwork.Recv(out byte[] buf, out int offset, out int len) {
            Incoming pop = (_incoming.Count > 0) ? _incoming.Dequeue() : null;
            bool hasItem = pop != null;
            if (hasItem) {
                buf = pop.Data;
                offset = 0;
                len = pop.Data.Length;
                return pop.FromAddr;
            }
            buf = null;
            offset = 0;
            len = 0;
            return 0;
        }

        void IMatchNetwork.ReleaseRecv() {
        }

        /// <summary>
        /// Returns the connection once and then null until Start builds it again.
        /// </summary>
        ClientConnectionInfo IMatchNetwork.GetNewConnection() {
            ClientConnectionInfo connection = _connection;
            _connection = null;
            return connection;
        }

        int IMatchNetwork.GetLostConnection() {
            int addr = _disconnectAddr;
            _disconnectAddr = 0;
            return addr;
        }

        /// <summary>
        /// The array is queued as given and later returned by Recv, so the sender must not reuse
        /// it.
        /// </summary>
        void IServerEmulator.Receive(byte[] data) {
            var fake = new Incoming {
                FromAddr = 1,
                Data = data
            };
            _incoming.Enqueue(fake);
        }

        public void Start() {
            FillFakeNetworkConnections();
        }

        /// <summary>
        /// Only flags address 1 as lost; Start offers the connection again afterwards.
        /// </summary>
        public void Stop() {
            _disconnectAddr = 1;
        }

        private sealed class Incoming {
            public int FromAddr;
            public byte[] Data;
        }
    }
}
