/*
 * Kill-log entry added once for the first cross-team kill, naming the killer.
 */
namespace Aftermath.Client.GamePlay.Presentation.KillLog
{
    public sealed class FirstBloodMsg : KillLogMsg
    {
        public Player Source;
    }
}
