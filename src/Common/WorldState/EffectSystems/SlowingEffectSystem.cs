/*
 * Multiplies the Movement velocity of each slow's target by one plus the slow's value, for every
 * slow active on this tick. Because it scales the velocity already set, it has to run after that
 * velocity is written. The avatar overload lets a predicting client apply only the slows on its
 * own avatar.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.EffectSystems
{
    /// <summary>
    /// Scales the velocity the control system set by each running slow: a value of -0.3 leaves
    /// 70 percent of the speed; several slows multiply.
    /// </summary>
    public sealed class SlowingEffectSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kvp in gs.WorldState.TimerSlowingEffect)
            {
                ApplySlow(gs, kvp.Key, kvp.Value, 0, false);
            }
        }

        /// <summary>
        /// The same loop as the other overload, but ApplySlow skips every slow aimed at a target
        /// other than avatarId.
        /// </summary>
        public override void Execute(GameState gs, uint avatarId)
        {
            foreach (var kvp in gs.WorldState.TimerSlowingEffect)
            {
                ApplySlow(gs, kvp.Key, kvp.Value, avatarId, true);
            }
        }

        private static void ApplySlow(GameState gs, uint id, TimerSlowingEffect timer, uint avatarId, bool onlyAvatar)
        {
            var slow = gs.WorldState.StaticSlowingEffect[id];
            if (slow == null || (onlyAvatar && slow.TargetId != avatarId))
            {
                return;
            }

            // A slow is active from StartTime up to, but not on, FinishTime.
            if (gs.Time < timer.StartTime || gs.Time >= timer.FinishTime)
            {
                return;
            }

            var movement = gs.WorldState.Movement[slow.TargetId];
            if (movement == null)
            {
                return;
            }

            // Values below -1 are clamped so that they stop the target rather than reverse it. For
            // example, -1.5 gives a factor of -0.5, which becomes 0. A positive value such as 0.2
            // gives 1.2 and speeds the target up. Slows of -0.3 and -0.5 together leave 0.7 × 0.5
            // = 0.35 of the speed.
            var factor = 1f + slow.Value;
            movement.Velocity = movement.Velocity * (factor < 0f ? 0f : factor);
        }
    }
}
