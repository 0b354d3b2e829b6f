/*
 * Analytics hooks on the game state: one for a kill, and one for a match finish with the clients
 * keyed by uint.
 */
using System.Collections.Generic;
using Aftermath.Common.Match;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState;
using LiteNetLib.Utils;

namespace Aftermath.Common.Analytics {
    public interface IAnalytics {
        void TrackKill(GameState gs, Kill kill);
        void TrackMatchFinish(GameState gs, IDictionary<uint, Match.Client> clients);
    }
}
