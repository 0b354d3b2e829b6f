/*
 * Advances every flying grenade by one tick: horizontal position from Velocity, and height from
 * VerticalVelocity under the config gravity. A wall test on the next position reverses the
 * horizontal velocity and keeps the grenade where it was; on the floor the vertical speed is
 * reflected and the ground speed is damped. Contact grenades instead get a GrenadeCollision at
 * their current position, which GrenadeCollisionExplosingSystem turns into an explosion. All
 * tuning comes from the one shared grenade config.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Physics;
using Volatile;

namespace Aftermath.Common.WorldState.Grenades
{
    /// <summary>
    /// Moves flying grenades under gravity: off the floor they bounce (restitution, with the
    /// ground speed damped), off walls lower than the grenade's height they rebound. A contact
    /// grenade marks a collision at its first touch instead.
    /// </summary>
    public sealed class GrenadeMovementSystem : ExecutableSystem
    {
        /// <summary>
        /// Rebounds slower than this after floor restitution are zeroed, so the grenade settles
        /// instead of making ever smaller hops.
        /// </summary>
        private const float RestSpeed = 0.05f;

        public override void Execute(GameState gs)
        {
            var config = gs.RuleBook.GrenadeConfig[(uint) GrenadeType.BarrierGrenadeType];
            foreach (var kvp in gs.WorldState.GrenadeMovement)
            {
                var movement = kvp.Value;
                var grenade = gs.WorldState[kvp.Key];
                var transform = grenade.Transform;
                var stats = grenade.GrenadeStats;
                var dt = GameState.TickDurationSec;

                // The wall test uses the proposed position; when it hits, the grenade keeps its
                // old position this tick and only its velocity changes.
                var next = transform.Position + movement.Velocity * dt;
                if (HitsWall(gs, next, config, movement.Height))
                {
                    // Both components are reversed, not just the one normal to the wall: with
                    // WallRestitution 0.5, (4, 2) becomes (-2, -1).
                    movement.Velocity = -movement.Velocity * config.WallRestitution;
                    if (stats != null && stats.GrenadeContactExplosingMode)
                    {
                        grenade.AddGrenadeCollision(transform.Position);
                        // Skipping the rest leaves gravity and the floor test unapplied for this
                        // tick, so the grenade stays at its last position.
                        continue;
                    }

                    next = transform.Position;
                }

                transform.Position = next;
                movement.VerticalVelocity -= config.Gravity * dt;
                movement.Height += movement.VerticalVelocity * dt;
                // Still airborne: floor handling waits for a later tick.
                if (movement.Height > 0f)
                {
                    continue;
                }

                movement.Height = 0f;
                if (stats != null && stats.GrenadeContactExplosingMode)
                {
                    grenade.AddGrenadeCollision(transform.Position);
                    continue;
                }

                // Example: falling at -3 with FloorRestitution 0.4 rebounds at 1.2. Once the
                // vertical speed is zeroed the grenade sinks to the floor again on every tick, so
                // FloorDampening then scales its ground velocity on every tick until it stops
                // rolling.
                movement.VerticalVelocity = -movement.VerticalVelocity * config.FloorRestitution;
                if (movement.VerticalVelocity < RestSpeed)
                {
                    movement.VerticalVelocity = 0f;
                }

                movement.Velocity = movement.Velocity * config.FloorDampening;
            }
        }

        /// <summary>
        /// Tests the point against every static box and circle in the rule book, each grown by the
        /// grenade radius config.R. At a height of TallWallHeight or more the grenade passes over
        /// all of them.
        /// </summary>
        private static bool HitsWall(GameState gs, Vector2 point, RuleBook.GrenadeConfig config, float height)
        {
            if (height >= config.TallWallHeight)
            {
                return false;
            }

            foreach (var box in gs.RuleBook.StaticBoxCollider)
            {
                var tf = gs.RuleBook.Transform[box.Key];
                // The offset is rotated by -Angle into the box's local frame, so an oriented box
                // is tested as an axis-aligned one. The test is against the inflated rectangle, so
                // corners count as square, not rounded.
                var delta = point - tf.Position;
                var cos = Mathf.Cos(tf.Angle);
                var sin = Mathf.Sin(tf.Angle);
                var half = box.Value.Size * 0.5f;
                if (System.Math.Abs(delta.x * cos + delta.y * sin) <= half.x + config.R
                    && System.Math.Abs(-delta.x * sin + delta.y * cos) <= half.y + config.R)
                {
                    return true;
                }
            }

            foreach (var circle in gs.RuleBook.StaticCircleCollider)
            {
                var centre = gs.RuleBook.Transform[circle.Key].Position;
                // A circle is hit when the point lies within the collider radius plus R.
                if ((point - centre).magnitude <= circle.Value.Radius + config.R)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
