/*
 * Adds deaths, kills and assists to Score components from the Kill and AssistByKilling components
 * present on this tick.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
	public class ScoreSystem : ExecutableSystem
	{
		public override void Execute(GameState gs)
		{
			foreach (Kill kill in gs.WorldState.Kill.ComponentValues)
			{
				// Only kills whose Time is at or after gs.Time are counted; older ones are
				// skipped.
				if (gs.Time - kill.Time > 0)
				{
					continue;
				}

				Entity sourceEntity = kill.Source;
				Entity targetEntity = kill.Target;

				Score targetScore = gs.WorldState.Score[targetEntity.Id];
				if (targetScore == null) continue;
				targetScore.Deaths++;

				Score sourceScore = gs.WorldState.Score[sourceEntity.Id];
				if (sourceScore == null) continue;

				RuleBook.Entity sourceTeam = gs.RuleBook.Client[sourceEntity.Id].Team;
				RuleBook.Entity targetTeam = gs.RuleBook.Client[targetEntity.Id].Team;

				// The victim's death is already counted at this point; a same-team kill adds
				// nothing to the source's kills.
				if (ReferenceEquals(sourceTeam, targetTeam)) continue;

				sourceScore.Kills++;
			}

			foreach (var assistByKilling in gs.WorldState.AssistByKilling.ComponentValues)
			{
				Score score = gs.WorldState.Score[assistByKilling.SourceId];
				if (score == null) continue;
				score.Assists++;
			}
		}
	}
}
