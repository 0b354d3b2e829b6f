/*
 * Matchmaking funnel steps reported with a time; the numeric suffix gives each step's place in the
 * funnel.
 */
namespace Aftermath.Client.Analytics
{
    public enum MatchmakerSteps
    {
        startMatchMaking_01,
        leaveMatchMaking_01a,
        receivedGameInfo_02,
        mapLoaded_03,
        connectedToGameServer_04,
        metaReceived_05,
        bookReceived_06,
        rulesReceived_07,
        firstStateReceived_08
    }
}
