/*
 * Reduces shot damage by a barrier shield lying between shooter and target.
 * GetBarrierReductedDamage tests each shield in the target's hostility layer with
 * IsLineIntersectCircle, which relies on GetDistanceFromPointToLine, and applies only the
 * strongest matching shield. As side effects it adds the blocked amount to that shield's
 * BlockedDamageByBarrier and creates a ShotDamageAfflicted entity that links the source to the
 * shield.
 */
namespace Aftermath.Common.Utils
{
    using Aftermath.Common.Extensions;
    using Aftermath.Common.WorldState;
    using Volatile;

    public static class BarrierDamageUtils
    {
        /// <summary>
        /// Returns sourceDamage unchanged when no shield in targetHostilityLayer crosses the
        /// segment from the target position to the source position.
        /// </summary>
        public static uint GetBarrierReductedDamage(uint sourceDamage, uint sourceEntityId, Vector2 damageSourcePosition, Vector2 damageTargetPositon, GameState gs, HostilityLayer targetHostilityLayer)
        {
            BarrierShield damageReducer = null;
            uint damageReducerId = 0;
            foreach (var barrierShieldKvp in gs.WorldState.BarrierShield)
            {
                var hostilityGroup = gs.WorldState.HostilityGroup[barrierShieldKvp.Key];
                if (hostilityGroup.HostilityLayer != targetHostilityLayer)
                {
                    continue;
                }

                var barrierShieldPos = gs.WorldState.Transform[barrierShieldKvp.Key];
                if (IsLineIntersectCircle(barrierShieldPos.Position, barrierShieldKvp.Value.BarrierRadius, damageTargetPositon, damageSourcePosition))
                {
                    if (damageReducer == null)
                    {
                        damageReducerId = barrierShieldKvp.Key;
                        damageReducer = barrierShieldKvp.Value;
                    }
                    else if (damageReducer.BarrierDamageReductionPercent < barrierShieldKvp.Value.BarrierDamageReductionPercent)
                    {
                        damageReducerId = barrierShieldKvp.Key;
                        damageReducer = barrierShieldKvp.Value;
                    }
                }
            }
            if (damageReducer == null)
            {
                return sourceDamage;
            }
            // The percent is a fraction. With 100 damage and 0.25 the result is 75 and 25 is
            // blocked. The uint cast truncates, so 10 damage at 0.33 gives (uint)6.7 = 6 and
            // blocks 4.
            var reducedDamage = (uint)(sourceDamage * (1f - damageReducer.BarrierDamageReductionPercent));
            var blockedDamage = sourceDamage - reducedDamage;
            damageReducer.BlockedDamageByBarrier += blockedDamage;
            // DamageUtils.GetDamageAffectedModifier reads these records to rebuild the multiplier
            // for this source.
            gs.WorldState.CreateEntity().AddShotDamageAfflicted(sourceEntityId, damageReducerId);
            return reducedDamage;
        }
        
        /// <summary>
        /// Returns the distance from point to its perpendicular projection on the segment, or -1
        /// when the projection falls outside the ends (t outside 0..1). Example: point (1,1) and
        /// segment (0,0)-(2,0) give t = 2/4 = 0.5, projection (1,0) and distance 1.
        /// </summary>
        public static float GetDistanceFromPointToLine(Vector2 point, Vector2 lineStart, Vector2 lineEnd)
        {
            Vector2 lineVector = lineEnd - lineStart;
            float lineMagnitude = lineVector.sqrMagnitude;

            // Calculate the parameter t of the projection
            float t = ((point.x - lineStart.x) * (lineEnd.x - lineStart.x) + (point.y - lineStart.y) * (lineEnd.y - lineStart.y)) / lineMagnitude;

            if (t < 0f || t > 1f)
            {
                return -1f;
            }

            // Calculate the coordinates of the projection point
            float projectedX = lineStart.x + t * (lineEnd.x - lineStart.x);
            float projectedY = lineStart.y + t * (lineEnd.y - lineStart.y);

            Vector2 projectedPoint = new Vector2(projectedX, projectedY);
            
            return (projectedPoint - point).magnitude;
        }
        
        /// <summary>
        /// A segment counts as crossing the circle only if it passes through the circle's edge.
        /// Example: center (0,0), radius 1 and segment (-2,0.5)-(2,0.5) put both ends outside, the
        /// projection at (0,0.5) lies at distance 0.5, and the result is true.
        /// </summary>
        public static bool IsLineIntersectCircle(Vector2 circleCenter, float radius, Vector2 lineStart, Vector2 lineEnd)
        {
            Vector2 d = lineStart - circleCenter;
            Vector2 e = lineEnd - circleCenter;
            var startPointDist = d.magnitude;
            var endPointDist = e.magnitude;

            // When both ends are inside the radius, for example shooter and target both standing
            // within the shield, the shot is not treated as blocked.
            if (startPointDist <= radius && endPointDist <= radius)
            {
                return false;
            }

            // Exactly one end inside means the segment must cross the edge.
            if (startPointDist <= radius || endPointDist <= radius)
            {
                return true;
            }

            var distance = GetDistanceFromPointToLine(circleCenter, lineStart, lineEnd);
            // With both ends outside, a projection beyond an end means the closest point of the
            // segment is that end, which is already known to lie outside.
            if (distance < 0)
            {
                return false;
            }

            return distance <= radius;
        }
    }
}
