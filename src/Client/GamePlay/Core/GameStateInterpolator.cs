/*
 * Builds an in-between game state for a tick lying within the range of two states. World data is
 * blended by the tick's position between them, the rule book comes from the later state, and shots
 * fired exactly on that tick are copied from the later state.
 */
using Aftermath.Common;
using Aftermath.Common.WorldState;
using System;

namespace Aftermath.Client.GamePlay.Core
{
    public sealed class GameStateInterpolator : IGameStateInterpolator
    {
        public void Interpolate(GameState s1, GameState s2, GameState interpolated, int interpolatedTick)
        {
            if (interpolatedTick < s1.Time || interpolatedTick > s2.Time)
                throw new ArgumentOutOfRangeException(nameof(interpolatedTick));

            if (s1.Time > s2.Time)
                throw new ArgumentException(nameof(s1));

            interpolated.Time = interpolatedTick;
            interpolated.RuleBook = s2.RuleBook;

            // Example: states at ticks 100 and 104 with tick 101 give t 0.25 and dt 0.75, passed
            // as the weights alongside s2 and s1.
            float t = MapTo01(interpolatedTick, s1.Time, s2.Time);
            float dt = 1f - t;

            interpolated.WorldState.Interpolate(s1.WorldState, dt, s2.WorldState, t);

            foreach (var shotKeyValue in s2.WorldState.Shot)
            {
                Shot shot = shotKeyValue.Value;
                if (shot.ShotTime != interpolatedTick)
                    continue;

                // A shot with no entry in the interpolated world gets a new entity under the same
                // key. Its target is looked up by id in the interpolated world rather than taken
                // from s2.
                Shot interpolatedShot = interpolated.WorldState.Shot[shotKeyValue.Key];
                if (interpolatedShot == null)
                {
                    Entity e = interpolated.WorldState.CreateEntity(shotKeyValue.Key);
                    interpolatedShot = e.AddShot();
                }

                interpolatedShot.IsShooting = shot.IsShooting;
                interpolatedShot.ShotTime = shot.ShotTime;
                interpolatedShot.ShooterId = shot.ShooterId;
                interpolatedShot.ShotPlayerWorldTime = shot.ShotPlayerWorldTime;

                if (shot.Target != null)
                {
                    interpolatedShot.Target = interpolated.WorldState[shot.Target.Id];
                } else
                {
                    interpolatedShot.Target = null;
                }
            }
        }

        private float MapTo01(float value, float minValue, float maxValue)
        {
            // Equal endpoints return 1, which avoids dividing by zero and takes the later state
            // fully.
            if (maxValue == minValue)
                return 1f;
            return (value - minValue) / (maxValue - minValue);
        }
    }
}
