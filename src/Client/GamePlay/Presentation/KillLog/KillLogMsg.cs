/*
 * Base for kill-log entries. Time holds the game state time when the entry was created.
 */
namespace Aftermath.Client.GamePlay.Presentation.KillLog
{
    public abstract class KillLogMsg
    {
        public int Time;
    }
}
