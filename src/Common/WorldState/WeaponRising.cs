/*
 * Records when a weapon finishes being raised, through the component's presence on an entity plus
 * its FinishTime. Copy synchronises one id from a source TableSet to a target. A missing source
 * component deletes the target's; otherwise the target gains one if needed and receives
 * FinishTime. DifferForPack and == treat two instances as the same exactly when their FinishTime
 * values match.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// The weapon is being raised until FinishTime.
    /// </summary>
    public sealed class WeaponRising : IComponent
    {
        public int FinishTime;

        public WeaponRising()
        {
        }

        public void Reset()
        {
            FinishTime = 0;
        }

        public static bool DifferForPack(WeaponRising c1, WeaponRising c2)
        {
            if (c1.FinishTime != c2.FinishTime)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is WeaponRising && (WeaponRising) obj == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].WeaponRising;
            // With no source component the target loses its own, even if it had one, so both
            // tables agree on absence.
            if (fc == null)
            {
                to[id].DelWeaponRising();
                return;
            }

            var tc = to[id].WeaponRising;
            if (tc == null)
                tc = to[id].AddWeaponRising();
            tc.FinishTime = fc.FinishTime;
        }

        public static bool operator ==(WeaponRising a, WeaponRising b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;
            // Past the null checks both sides exist, so FinishTime decides, and with no other
            // field this is the whole comparison.
            if (a.FinishTime != b.FinishTime)
                return false;

            return true;
        }

        public static bool operator !=(WeaponRising a, WeaponRising b)
        {
            return !(a == b);
        }
    }
}
