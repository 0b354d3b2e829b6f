// Stand-in for Photon's ExitGames.Client.Photon.DebugLevel (severity of IPhotonPeerListener.DebugReturn).
namespace ExitGames.Client.Photon
{
    public enum DebugLevel : byte
    {
        OFF = 0,
        ERROR = 1,
        WARNING = 2,
        INFO = 3,
        ALL = 5
    }
}
