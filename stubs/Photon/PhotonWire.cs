// Part of the Photon stand-in (ExitGames.Client.Photon): the datagram layout shared by PhotonPeer
// and PhotonServer. Byte 0 is the kind; the rest depends on it.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ExitGames.Client.Photon
{
    internal static class PhotonWire
    {
        public const byte Connect = 1;      // client -> server: [1][application name, UTF-8]
        public const byte ConnectAck = 2;   // server -> client: [2]
        public const byte Operation = 3;    // client -> server: [3][operation code][payload]
        public const byte Event = 4;        // server -> client: [4][event code][payload]
        public const byte Disconnect = 5;   // either way: [5][StatusCode of the reason]
        public const byte Ping = 6;         // client -> server: [6]
        public const byte Pong = 7;         // server -> client: [7]

        public static byte[] Signal(byte kind)
        {
            return new[] { kind };
        }

        public static byte[] WithCode(byte kind, byte code, byte[] payload)
        {
            var datagram = new byte[2 + payload.Length];
            datagram[0] = kind;
            datagram[1] = code;
            Buffer.BlockCopy(payload, 0, datagram, 2, payload.Length);
            return datagram;
        }

        public static byte[] Payload(byte[] datagram)
        {
            var payload = new byte[Math.Max(0, datagram.Length - 2)];
            Buffer.BlockCopy(datagram, 2, payload, 0, payload.Length);
            return payload;
        }

        public static byte[] ConnectRequest(string applicationName)
        {
            var name = Encoding.UTF8.GetBytes(applicationName ?? string.Empty);
            var datagram = new byte[1 + name.Length];
            datagram[0] = Connect;
            Buffer.BlockCopy(name, 0, datagram, 1, name.Length);
            return datagram;
        }

        public static string ApplicationName(byte[] datagram)
        {
            return Encoding.UTF8.GetString(datagram, 1, datagram.Length - 1);
        }

        public static byte[] DisconnectNotice(StatusCode reason)
        {
            return new[] { Disconnect, (byte) reason };
        }

        /// <summary>
        /// Parses "host:port" (an IPv6 address may be written as "[addr]:port"). Returns null when
        /// the address has no port or the host does not resolve.
        /// </summary>
        public static IPEndPoint ParseAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return null;
            }

            var colon = address.LastIndexOf(':');
            int port;
            if (colon <= 0 || !int.TryParse(address.Substring(colon + 1), out port) || port <= 0 || port > 65535)
            {
                return null;
            }

            var host = address.Substring(0, colon).Trim('[', ']');
            IPAddress ip;
            if (!IPAddress.TryParse(host, out ip))
            {
                try
                {
                    var addresses = Dns.GetHostAddresses(host);
                    ip = Array.Find(addresses, a => a.AddressFamily == AddressFamily.InterNetwork) ??
                         (addresses.Length > 0 ? addresses[0] : null);
                }
                catch (SocketException)
                {
                    ip = null;
                }
            }

            return ip == null ? null : new IPEndPoint(ip, port);
        }
    }
}
