/*
 * Gathers match networking and flow settings. These are history and server state buffer sizes, a
 * prediction entity id shift, an authorization timeout, a count of connection attempts, the
 * leave-match scene name, a match-ended display time, an initial state count and two
 * forced-disconnect timings.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "MatchConfig", menuName = "Configs/Match Config")]
  public sealed class MatchConfig : ScriptableObject
  {
    public int GameHistorySize = 64;
    public int ServerStatesBufferSize = 128;
    public int PredictionEntitiesIdShift = 1000;

    public float AuthorizationTimeout = 10f;

    public int ConnectingAttemps = 15;

    public string LeaveMatchScene = "LauncherScene";

    public float MatchEndedShownTime = 5f;

    public int InitialStatesCount = 3;

    public float TimeToForceDisconnectWhenSkips = 3f;

    public float TimeToForceDisconnectWhenHighLatency = 5f;
  }
}
