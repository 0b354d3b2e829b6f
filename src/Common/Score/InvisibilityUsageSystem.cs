/*
 * Adds one to the invisibility usage ActiveTime of every entity that has an Invisible component,
 * so ActiveTime counts executions spent invisible.
 */
namespace Aftermath.Common.Score
{
    using Aftermath.Common.ECS;

    public class InvisibilityUsageSystem : ExecutableSystem
    {
        public InvisibilityUsageSystem()
        {
            
        }
        
        public override void Execute(GameState gs)
        {
            foreach (var id in gs.WorldState.Invisible.ComponentIds)
            {
                InvisibilityUsage item = gs.Score.InvisibilityUsage[id];
                item.ActiveTime++;
            }
        }
    }
}
