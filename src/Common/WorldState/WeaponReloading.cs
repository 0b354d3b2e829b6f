/*
 * Holds the time at which a weapon's reload ends, as a component that an entity either has or
 * lacks. Copy brings a target TableSet's entry for one id in line with the source. It deletes the
 * entry when the source has none, or else adds one if needed before copying FinishTime.
 * DifferForPack and == both judge two instances by FinishTime alone.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// The weapon is reloading until FinishTime.
    /// </summary>
    public sealed class WeaponReloading : IComponent
    {
        public int FinishTime;

        public WeaponReloading()
        {
        }

        public void Reset()
        {
            FinishTime = 0;
        }

        public static bool DifferForPack(WeaponReloading c1, WeaponReloading c2)
        {
            // Only FinishTime is compared, so finish times of 120 and 120 count as unchanged for
            // packing, while 120 and 150 differ. Both arguments must be non-null, as they are read
            // without a check.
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
            return obj is WeaponReloading && (WeaponReloading) obj == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].WeaponReloading;
            if (fc == null)
            {
                to[id].DelWeaponReloading();
                return;
            }

            var tc = to[id].WeaponReloading;
            // A missing target component is created first, so the field copy below always has an
            // instance to write to.
            if (tc == null)
                tc = to[id].AddWeaponReloading();
            tc.FinishTime = fc.FinishTime;
        }

        public static bool operator ==(WeaponReloading a, WeaponReloading b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;
            if (a.FinishTime != b.FinishTime)
                return false;

            return true;
        }

        public static bool operator !=(WeaponReloading a, WeaponReloading b)
        {
            return !(a == b);
        }
    }
}
