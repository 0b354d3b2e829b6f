/*
 * Runs each tick over characters with a CharacterRotation, or over one avatar. It moves the
 * transform's angle towards ToAngle by at most one step per tick.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Turns each character towards its wanted angle the short way round, at most TurnSpeed
    /// radians a second; a zero turn speed turns at once.
    /// </summary>
    public sealed class CharacterRotationSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kvp in gs.WorldState.CharacterRotation)
            {
                Rotate(gs, kvp.Key, kvp.Value);
            }
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            var rotation = gs.WorldState.CharacterRotation[avatarId];
            if (rotation != null)
            {
                Rotate(gs, avatarId, rotation);
            }
        }

        private static void Rotate(GameState gs, uint id, CharacterRotation rotation)
        {
            var transform = gs.WorldState.Transform[id];
            var stats = gs.WorldState.CharacterStats[id];
            if (transform == null || stats == null)
            {
                return;
            }

            // Wrapping delta into -π..π picks the short way: from -3.0 to 3.0, the raw 6.0 becomes
            // about -0.28, so the turn goes down across ±π.
            var delta = rotation.ToAngle - transform.Angle;
            while (delta > Mathf.PI)
            {
                delta -= 2f * Mathf.PI;
            }

            while (delta < -Mathf.PI)
            {
                delta += 2f * Mathf.PI;
            }

            var step = stats.TurnSpeed * GameState.TickDurationSec;
            // Snapping when the remaining turn fits in one step keeps the angle from overshooting
            // ToAngle and swinging around it.
            if (stats.TurnSpeed <= 0f || System.Math.Abs(delta) <= step)
            {
                transform.Angle = rotation.ToAngle;
                return;
            }

            transform.Angle += delta > 0f ? step : -step;
        }
    }
}
