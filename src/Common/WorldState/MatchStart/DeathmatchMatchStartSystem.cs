/*
 * Holds every avatar still during the opening countdown. While the tick is below CountdownSeconds
 * times 30, each input's movement angle is zeroed and its magnitude is set to Stop. The per-avatar
 * overload resets only that avatar's input. Example: a 3 second countdown freezes ticks 0 to 89.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Input;

namespace Aftermath.Common.WorldState.MatchStart
{
    public class DeathmatchMatchStartSystem : ExecutableSystem
    {
        public DeathmatchMatchStartSystem() { }

        public override void Execute(GameState gs)
        {
            if (CheckCondition(gs))
            {
                foreach (var input in gs.Input.Input.ComponentValues)
                {
                    ResetInput(input);
                }
            }
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            if (CheckCondition(gs))
            {
                ResetInput(gs.Input.Input[avatarId]);
            }
        }

        private bool CheckCondition(GameState gs)
        {
            var config = gs.RuleBook.MatchConfig[1u];
            var countdown = config.CountdownSeconds * 30;
            return gs.Time < countdown;
        }

        private void ResetInput(Common.Input.Input input)
        {
            input.MovementAngle = 0f;
            input.MovementMagnitude = MovementMagnitude.Stop;
        }
    }
}
