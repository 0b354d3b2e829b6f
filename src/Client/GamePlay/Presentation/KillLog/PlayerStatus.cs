/*
 * Whether a kill log player is a teammate, an opponent or the local player.
 */
namespace Aftermath.Client.GamePlay.Presentation.KillLog
{
    public enum PlayerStatus
    {
        Teammate,
        Opponent,
        Local
    }
}
