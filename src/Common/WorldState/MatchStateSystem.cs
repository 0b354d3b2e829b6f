/*
 * Adds a MatchResult to entity 1 once the tick reaches the countdown plus the match duration, both
 * in seconds times 30; the early return keeps it from being added again. Example: a 3 s countdown
 * and a 180 s match end at tick 5490.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.RuleBook;

namespace Aftermath.Common.WorldState
{
    public sealed class MatchStateSystem : ExecutableSystem
    {
        public MatchStateSystem() { }

        public override void Execute(GameState gs)
        {
            if (gs.WorldState.MatchResult[1u] != null)
            {
                return;
            }

            var matchConfig = gs.RuleBook.MatchConfig[1u];
            if (gs.Time >= matchConfig.DurationSeconds * 30 + 
                matchConfig.CountdownSeconds * 30)
            {
                gs.WorldState[1u].AddMatchResult();
            }
        }
    }
}
