/*
 * Tracks a weapon that is firing, keeping in BurstBulletCounter how many bullets of the current
 * burst have gone out. The component's presence on an entity is itself part of the state. Copy
 * deletes it from the target TableSet when the source lacks it, and otherwise adds it if missing
 * and copies the counter. DifferForPack and == compare instances only by that counter.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// The weapon is firing; counts the bullets of the current burst.
    /// </summary>
    public sealed class WeaponShooting : IComponent
    {
        public int BurstBulletCounter;

        public WeaponShooting()
        {
        }

        public void Reset()
        {
            // Reset leaves the counter at zero, the same value a newly constructed instance starts
            // with.
            BurstBulletCounter = 0;
        }

        public static bool DifferForPack(WeaponShooting c1, WeaponShooting c2)
        {
            // A counter going from 2 to 3 makes the two instances differ, so the change is
            // reported for packing. Both arguments must be non-null.
            if (c1.BurstBulletCounter != c2.BurstBulletCounter)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is WeaponShooting && (WeaponShooting) obj == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].WeaponShooting;
            if (fc == null)
            {
                to[id].DelWeaponShooting();
                return;
            }

            var tc = to[id].WeaponShooting;
            if (tc == null)
                tc = to[id].AddWeaponShooting();
            tc.BurstBulletCounter = fc.BurstBulletCounter;
        }

        public static bool operator ==(WeaponShooting a, WeaponShooting b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;
            if (a.BurstBulletCounter != b.BurstBulletCounter)
                return false;

            return true;
        }

        public static bool operator !=(WeaponShooting a, WeaponShooting b)
        {
            return !(a == b);
        }
    }
}
