/*
 * Records a start and a finish time for an entity's component and supplies reset, copy and
 * comparison helpers. DifferForPack and == compare the same two integer fields exactly, so for
 * non-null instances DifferForPack returns true exactly when == returns false.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Таймер 2, замедление
    public sealed class TimerSlowingEffect : IComponent
    {
        public int FinishTime;

        public int StartTime;

        public TimerSlowingEffect()
        {
        }

        public void Reset()
        {
            FinishTime = 0;
            StartTime = 0;
        }

        /// <summary>
        /// Returns true at the first mismatch, checking FinishTime before StartTime; if both fields
        /// are equal it returns false.
        /// </summary>
        public static bool DifferForPack(TimerSlowingEffect c1, TimerSlowingEffect c2)
        {
            if (c1.FinishTime != c2.FinishTime)
                return true;
            if (c1.StartTime != c2.StartTime)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is TimerSlowingEffect && (TimerSlowingEffect) obj == this;
        }

        /// <summary>
        /// Removes the destination component when the source entity has none; otherwise it reuses
        /// or adds one and copies both times.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].TimerSlowingEffect;
            if (fc == null)
            {
                to[id].DelTimerSlowingEffect();
                return;
            }

            var tc = to[id].TimerSlowingEffect;
            if (tc == null)
                tc = to[id].AddTimerSlowingEffect();
            tc.FinishTime = fc.FinishTime;
            tc.StartTime = fc.StartTime;
        }

        /// <summary>
        /// Equals routes through this operator, so after the null checks it also compares only the
        /// two times.
        /// </summary>
        public static bool operator ==(TimerSlowingEffect a, TimerSlowingEffect b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;
            if (a.FinishTime != b.FinishTime)
                return false;
            if (a.StartTime != b.StartTime)
                return false;

            return true;
        }

        public static bool operator !=(TimerSlowingEffect a, TimerSlowingEffect b)
        {
            return !(a == b);
        }
    }
}
