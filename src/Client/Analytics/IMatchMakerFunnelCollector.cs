/*
 * One callback for each matchmaking milestone, mirroring MatchmakerSteps from start or leave
 * through the first received state.
 */
namespace Aftermath.Client.Analytics
{
    public interface IMatchMakerFunnelCollector
    {
        void StartMatchMaking();
        void LeaveMatchMaking();
        void ReceivedGameInfo();
        void MapLoaded();
        void ConnectedToGameServer();
        void ReceivedMeta();
        void ReceivedBook();
        void ReceivedRules();
        void ReceivedFirstState();
    }

    
}
