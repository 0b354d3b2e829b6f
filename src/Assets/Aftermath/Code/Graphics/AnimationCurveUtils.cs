/*
 * Finds the time at which an AnimationCurve reaches a given value. The first and last key times of
 * each curve are cached in two static dictionaries keyed by the curve object. FindAnimationTime
 * uses these times to bound a coarse forward scan in steps of 0.1, which stops at the first step
 * whose end values enclose the target. A fixed-count bisection then refines the time inside that
 * step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Aftermath.Code.Graphics
{
    public static class AnimationCurveUtils
    {
        #region Members

        /// <summary>
        /// Cache of the first key time for each curve, filled on the first GetStartTime call for a
        /// curve that has at least one key; entries are only added, never removed.
        /// </summary>
        static Dictionary<AnimationCurve, float> _animationCurveStartTime = new Dictionary<AnimationCurve, float>();
        /// <summary>
        /// Matching cache of the last key time, filled by GetEndTime.
        /// </summary>
        static Dictionary<AnimationCurve, float> _animationCurveEndTime = new Dictionary<AnimationCurve, float>();

        #endregion // Members

        #region Interface

        /// <summary>
        /// Returns the starttime of the curve
        /// </summary>
        /// <returns>Time</returns>
        public static float GetStartTime(this AnimationCurve animationCurve)
        {
            float startTime = 0.0f;

            // On a cache miss TryGetValue leaves startTime at 0, so a null curve or one with no
            // keys returns 0 and nothing is cached for it.
            if (animationCurve != null && !_animationCurveStartTime.TryGetValue(animationCurve, out startTime) && animationCurve.length > 0)
            {
                startTime = animationCurve.keys[0].time;

                _animationCurveStartTime.Add(animationCurve, startTime);
            }

            return startTime;
        }

        /// <summary>
        /// Returns the endtime of the curve
        /// </summary>
        /// <returns>Time</returns>
        public static float GetEndTime(this AnimationCurve animationCurve)
        {
            float endTime = 0.0f;

            if (animationCurve != null && !_animationCurveEndTime.TryGetValue(animationCurve, out endTime) && animationCurve.length > 0)
            {
                endTime = animationCurve.keys[animationCurve.length - 1].time;

                _animationCurveEndTime.Add(animationCurve, endTime);
            }

            return endTime;
        }

        /// <summary>
        /// Returns the time for a value on the given interval.
        /// </summary>
        /// <param name="animationCurve">Animationcurve to work on</param>
        /// <param name="value">Value to searchi for</param>
        /// <param name="time">Out parameter with the time</param>
        /// <returns>True if value could be found</returns>
        public static bool FindAnimationTime(this AnimationCurve animationCurve, float value, out float time)
        {
            float startTime = animationCurve.GetStartTime();
            float endTime = animationCurve.GetEndTime();

            // When start and end times are equal, as on a one-key or empty curve, this check
            // passes but the loop below never runs, so the method returns false.
            if (endTime < startTime)
            {
                time = 0.0f;
                return false;
            }

            float startValue = animationCurve.Evaluate(startTime);
            float endValue = startValue;

            // Each pass compares the curve at the start and end of one step, and the end value is
            // carried into startValue so each point is evaluated once. Example: start 0 and end
            // 0.35 check [0,0.1], [0.1,0.2], [0.2,0.3] and [0.3,0.4], so the last step evaluates
            // past endTime.
            for (float timeStep = startTime; timeStep < endTime; timeStep += .1f)
            {
                endValue = animationCurve.Evaluate(timeStep + .1f);

                // The first branch covers a rising or flat step and the second a falling one. Both
                // endpoints are inclusive, so a value hit exactly at a step boundary matches the
                // earlier step.
                if (startValue <= endValue && startValue <= value && value <= endValue ||
                    startValue > endValue && startValue >= value && value >= endValue)
                {
                    // Sixteen halvings shrink the 0.1 step to 0.1/65536, roughly 1.5e-6 in time.
                    time = BinarySearchAnimationTime(animationCurve, timeStep, timeStep + .1f, value, 16);

                    return true;
                }

                startValue = endValue;
            }

            time = 0.0f;
            return false;
        }

        #endregion // Interface

        #region Helper

        /// <summary>
        /// Bisects [t0,t1] for maxNumSteps rounds and returns the last midpoint evaluated rather
        /// than an interpolated time; with maxNumSteps at 0 it returns t0.
        /// </summary>
        static float BinarySearchAnimationTime(AnimationCurve animationCurve, float t0, float t1, float value, int maxNumSteps)
        {
            float value00 = animationCurve.Evaluate(t0);
            float value11 = animationCurve.Evaluate(t1);

            float time = t0;
            float valueTime = value00;

            for (int numSteps = maxNumSteps; numSteps > 0; numSteps--)
            {
                time = t0 + (t1 - t0) / 2;
                valueTime = animationCurve.Evaluate(time);

                // This test keeps the half whose end values enclose the target value, whether the
                // values rise or fall across the bracket.
                if (value00 <= value && value <= valueTime || value00 >= value && value >= valueTime)
                {
                    t1 = time;
                    value11 = valueTime;
                }
                else
                {
                    t0 = time;
                    value00 = valueTime;
                }
            }

            return time;
        }

        #endregion // Helper
    }
}
