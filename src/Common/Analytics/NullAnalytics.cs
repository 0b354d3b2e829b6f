/*
 * IAnalytics implementation whose methods do nothing, used where kills and match results should
 * not be tracked.
 */
using System.Collections.Generic;
using Aftermath.Common.Match;
using Aftermath.Common.WorldState;

namespace Aftermath.Common.Analytics
{
    public class NullAnalytics : IAnalytics
    {
        public void TrackKill(GameState gs, Kill kill) { }
        
        public void TrackMatchFinish(GameState gs, IDictionary<uint, Match.Client> clients) { }
    }
}
