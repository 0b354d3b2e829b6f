/*
 * Sends analytics for kills that happened on the current tick and had a live avatar as the target.
 * The analytics sink is passed in, so NullAnalytics can be supplied to turn tracking off.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState;
using Aftermath.Common.RuleBook;

namespace Aftermath.Common.Analytics
{
    public class KillSystem : ExecutableSystem
    {
        private readonly IAnalytics _analytics;
        
        public KillSystem(IAnalytics analytics)
        {
            _analytics = analytics;
        }

        public override void Execute(GameState gs)
        {
            // Iterates recent kills
            foreach (var kill in gs.WorldState.Kill.ComponentValues)
            {
                // Older kills that are still stored in the component are skipped, so a kill is
                // reported on its own tick and not again on later ticks.
                if (kill.Time != gs.Time) continue;

                // Give up if victim was not alive
                if (kill.Target.Avatar == null) continue;
                
                // Let's track kill analytics
                _analytics.TrackKill(gs, kill);
            }
        }
    }
}
