// Server side of the Photon stand-in (no part of the Photon client library): one client connected
// to a PhotonServer, so that a stand-in game server on this machine can answer a PhotonPeer.
using System.Net;

namespace ExitGames.Client.Photon
{
    public sealed class PhotonServerPeer
    {
        private readonly PhotonServer _server;

        internal PhotonServerPeer(PhotonServer server, IPEndPoint endPoint, string applicationName)
        {
            _server = server;
            EndPoint = endPoint;
            ApplicationName = applicationName;
        }

        public IPEndPoint EndPoint { get; private set; }

        /// <summary>
        /// The application name the client passed to PhotonPeer.Connect.
        /// </summary>
        public string ApplicationName { get; private set; }

        public bool IsConnected { get; internal set; }

        internal long LastReceivedMs;

        /// <summary>
        /// Sends the payload to the client, which receives it as EventData parameter 0.
        /// </summary>
        public void SendEvent(byte eventCode, byte[] payload)
        {
            if (IsConnected)
            {
                _server.SendTo(EndPoint, PhotonWire.WithCode(PhotonWire.Event, eventCode, payload));
            }
        }

        /// <summary>
        /// Ends the session; the client reports the reason (DisconnectByServer, ...Logic or
        /// ...UserLimit).
        /// </summary>
        public void Disconnect(StatusCode reason = StatusCode.DisconnectByServer)
        {
            if (IsConnected)
            {
                _server.SendTo(EndPoint, PhotonWire.DisconnectNotice(reason));
                _server.Drop(this);
            }
        }
    }
}
