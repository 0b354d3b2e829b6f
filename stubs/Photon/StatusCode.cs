// Stand-in for Photon's ExitGames.Client.Photon.StatusCode (connection states a PhotonPeer reports).
namespace ExitGames.Client.Photon
{
    public enum StatusCode
    {
        Connect = 1,
        Disconnect = 2,
        DisconnectByServer = 3,
        DisconnectByServerLogic = 4,
        DisconnectByServerUserLimit = 5,
        TimeoutDisconnect = 6,
        ExceptionOnConnect = 7
    }
}
