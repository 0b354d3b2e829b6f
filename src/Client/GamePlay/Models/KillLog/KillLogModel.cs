/*
 * Holds kill log messages, players keyed by uint id, and a FirstBlood flag; the collections start
 * null.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Presentation.KillLog;

namespace Aftermath.Client.GamePlay.Models.KillLog
{
    public sealed class KillLogModel
    {
        public List<KillLogMsg> Messages;
        public Dictionary<uint, Player> Players;
        public bool FirstBlood;
    }
}
