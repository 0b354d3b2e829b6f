/*
 * Kill-log entry for one kill. Source is null when the killer had no avatar.
 */
using Aftermath.Client.GamePlay.Presentation.KillLog;

namespace Aftermath.Client.GamePlay.Presentation.KillLog
{
    public sealed class KillMsg : KillLogMsg
    {
        public Player Source;
        public Player Target;
        public DamageSource DamageSource;
    }
}
