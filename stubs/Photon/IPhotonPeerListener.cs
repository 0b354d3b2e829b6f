// Stand-in for Photon's ExitGames.Client.Photon.IPhotonPeerListener (callbacks a PhotonPeer raises
// from DispatchIncomingCommands).
namespace ExitGames.Client.Photon
{
    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }
}
