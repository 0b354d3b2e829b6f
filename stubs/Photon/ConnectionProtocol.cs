// Stand-in for Photon's ExitGames.Client.Photon.ConnectionProtocol (the transport a PhotonPeer uses).
namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte
    {
        Udp = 0
    }
}
