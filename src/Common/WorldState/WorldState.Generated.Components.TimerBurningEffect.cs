/*
 * Keeps the timing and damage figures of an entity's component: start and finish times, the next
 * tick time, and initial, per-tick and total damage. Copy carries all six fields from one TableSet
 * to another. DifferForPack, == and therefore Equals look only at StartTime and FinishTime.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Таймер 3, горение
    public sealed class TimerBurningEffect : IComponent
    {
        public int FinishTime;

        public uint InitBurningDamage;

        public int NextTimeTick;

        public uint PerTickDamage;

        public int StartTime;

        public uint TotalDamage;

        public TimerBurningEffect()
        {
        }

        public void Reset()
        {
            FinishTime = 0;
            InitBurningDamage = 0;
            NextTimeTick = 0;
            PerTickDamage = 0;
            StartTime = 0;
            TotalDamage = 0;
        }

        /// <summary>
        /// Damage amounts and NextTimeTick are not checked. Two instances that differ only in, say,
        /// TotalDamage 10 against 40 report no difference.
        /// </summary>
        public static bool DifferForPack(TimerBurningEffect c1, TimerBurningEffect c2)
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
            return obj is TimerBurningEffect && (TimerBurningEffect) obj == this;
        }

        /// <summary>
        /// When the source entity has no such component, the destination loses its one too.
        /// Otherwise the destination's instance is reused or added and then overwritten field by
        /// field.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].TimerBurningEffect;
            if (fc == null)
            {
                to[id].DelTimerBurningEffect();
                return;
            }

            var tc = to[id].TimerBurningEffect;
            if (tc == null)
                tc = to[id].AddTimerBurningEffect();
            tc.FinishTime = fc.FinishTime;
            tc.InitBurningDamage = fc.InitBurningDamage;
            tc.NextTimeTick = fc.NextTimeTick;
            tc.PerTickDamage = fc.PerTickDamage;
            tc.StartTime = fc.StartTime;
            tc.TotalDamage = fc.TotalDamage;
        }

        /// <summary>
        /// The null checks come first so that a null operand never reaches the field checks; two
        /// nulls are equal, while one null and one non-null are not.
        /// </summary>
        public static bool operator ==(TimerBurningEffect a, TimerBurningEffect b)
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

        public static bool operator !=(TimerBurningEffect a, TimerBurningEffect b)
        {
            return !(a == b);
        }
    }
}
