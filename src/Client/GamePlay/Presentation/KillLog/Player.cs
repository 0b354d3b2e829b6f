/*
 * Kill-log record of a client: ids, name, class, and status relative to the local player.
 */
namespace Aftermath.Client.GamePlay.Presentation.KillLog
{
    public sealed class Player
    {
        public uint Id;
        public uint TeamId;
        public string Name;
        public string ClassName;
        public PlayerStatus Status;
    }
}
