/*
 * Tracks clip and reserve ammunition counts and the last shot time for an entity's component. All
 * three integer fields take part in every helper: Reset zeroes them, Copy transfers them between
 * TableSets, and DifferForPack and == both compare them exactly. For non-null instances the two
 * comparisons therefore give opposite answers to the same question.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Патроны оружия
    public sealed class WeaponAmmo : IComponent
    {
        public int AmmoInClip;

        public int AmmoInReserve;

        public int LastShotTime;

        public WeaponAmmo()
        {
        }

        public void Reset()
        {
            AmmoInClip = 0;
            AmmoInReserve = 0;
            LastShotTime = 0;
        }

        /// <summary>
        /// Checks clip, then reserve, then last shot time, and returns true at the first mismatch.
        /// For example, a clip of 30 against 29 with equal reserves gives true.
        /// </summary>
        public static bool DifferForPack(WeaponAmmo c1, WeaponAmmo c2)
        {
            if (c1.AmmoInClip != c2.AmmoInClip)
                return true;
            if (c1.AmmoInReserve != c2.AmmoInReserve)
                return true;
            if (c1.LastShotTime != c2.LastShotTime)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is WeaponAmmo && (WeaponAmmo) obj == this;
        }

        /// <summary>
        /// A missing source component deletes the destination one. Otherwise the destination's
        /// existing instance is reused, or a new one is added, before the counts are overwritten.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].WeaponAmmo;
            if (fc == null)
            {
                to[id].DelWeaponAmmo();
                return;
            }

            var tc = to[id].WeaponAmmo;
            if (tc == null)
                tc = to[id].AddWeaponAmmo();
            tc.AmmoInClip = fc.AmmoInClip;
            tc.AmmoInReserve = fc.AmmoInReserve;
            tc.LastShotTime = fc.LastShotTime;
        }

        public static bool operator ==(WeaponAmmo a, WeaponAmmo b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;
            if (a.AmmoInClip != b.AmmoInClip)
                return false;
            if (a.AmmoInReserve != b.AmmoInReserve)
                return false;
            if (a.LastShotTime != b.LastShotTime)
                return false;

            return true;
        }

        public static bool operator !=(WeaponAmmo a, WeaponAmmo b)
        {
            return !(a == b);
        }
    }
}
