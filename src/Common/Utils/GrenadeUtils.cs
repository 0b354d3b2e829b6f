/*
 * Grenade ballistics helpers. GetThrowAngle interpolates linearly from minAngle to maxAngle
 * according to where the clamped distance falls between minDistance and maxDistance.
 * GetGrenadeInitialVelocity turns that angle, gravity g and launch height into a launch velocity.
 */
namespace Aftermath.Common.Utils
{
    using System;
    using Volatile;

    public static class GrenadeUtils
    {
        private const double ToRad = Math.PI / 180;

        public static Vector2 GetGrenadeInitialVelocity(float minDistance, float maxDistance, float distance, float minAngle, float maxAngle, float g, float height)
        {
            float angle = GetThrowAngle(minDistance, maxDistance, distance, minAngle, maxAngle);
            double angleRad = angle * ToRad;
            double cosAngleRad = Math.Cos(angleRad);
            double sinAngleRad = Math.Sin(angleRad);
					
            float deltaNum = g * distance * distance;
            double cosSquared = cosAngleRad * cosAngleRad;
            double deltaDenom = cosAngleRad * sinAngleRad * distance;
            double deltaDen = 2 * (cosSquared * height + deltaDenom);
            // This solves 0 = height + d·tanθ − g·d²/(2v²cos²θ) for v, giving v = sqrt(g·d² /
            // (2(cos²θ·height + cosθ·sinθ·d))), so vSquared holds the speed itself. Example: θ =
            // 45°, height 0, g 10, d 10 give sqrt(1000/10) = 10 and return about (7.07, 7.07).
            double vSquared = Math.Sqrt(deltaNum / deltaDen);
					
            return new Vector2((float) (vSquared * cosAngleRad), (float) (vSquared * sinAngleRad));
        }

        /// <summary>
        /// Maps minValue to 0 and maxValue to 1, without clamping.
        /// </summary>
        public static float GetNormalized(float value, float minValue, float maxValue)
        {
            return (value - minValue) / (maxValue - minValue);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        public static float GetThrowDistance(float min, float max, float percent)
        {
            return Lerp(min, max, percent);
        }
        
        /// <summary>
        /// Throws ArgumentException for a negative minAngle or a maxAngle above 90, then clamps
        /// distance into range. Example: distances 2..10, angles 20..60 and distance 6 normalize to
        /// 0.5, giving 40°; a distance of 15 clamps to 10, giving 60°.
        /// </summary>
        public static float GetThrowAngle(float minDistance, float maxDistance, float distance, float minAngle, float maxAngle)
        {
            if (minAngle < 0)
            {
                throw new ArgumentException("minAngle less then zero");
            }

            if (maxAngle > 90)
            {
                throw new ArgumentException("maxAngle more then 90 degrees");
            }

            if (distance < minDistance)
            {
                distance = minDistance;
            }
            else if (distance > maxDistance)
            {
                distance = maxDistance;
            }

            var normalizedValue = GetNormalized(distance, minDistance, maxDistance);
            var refinedAngle = Lerp(minAngle, maxAngle, normalizedValue);
            return refinedAngle;
        }
    }
}
