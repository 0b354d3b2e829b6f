/*
 * Holds a multiplier and a progress value for an entity's component, with reset, copy and
 * comparison helpers. Only Copy and Reset touch the fields; DifferForPack and == ignore them.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Плавающий урон
    public sealed class WeaponFloatingDamage : IComponent
    {
        public float Multiplier;

        public float Progress;

        public WeaponFloatingDamage()
        {
        }

        public void Reset()
        {
            Multiplier = 0;
            Progress = 0;
        }

        /// <summary>
        /// Always returns false, whatever Multiplier or Progress hold.
        /// </summary>
        public static bool DifferForPack(WeaponFloatingDamage c1, WeaponFloatingDamage c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is WeaponFloatingDamage && (WeaponFloatingDamage) obj == this;
        }

        /// <summary>
        /// Deletes the destination component when the source has none; otherwise it reuses or adds
        /// one and copies both floats.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].WeaponFloatingDamage;
            if (fc == null)
            {
                to[id].DelWeaponFloatingDamage();
                return;
            }

            var tc = to[id].WeaponFloatingDamage;
            if (tc == null)
                tc = to[id].AddWeaponFloatingDamage();
            tc.Multiplier = fc.Multiplier;
            tc.Progress = fc.Progress;
        }

        /// <summary>
        /// Equality depends only on null-ness. Two nulls are equal, a null and a non-null are not,
        /// and any two non-null instances are equal whatever their fields hold.
        /// </summary>
        public static bool operator ==(WeaponFloatingDamage a, WeaponFloatingDamage b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            return true;
        }

        public static bool operator !=(WeaponFloatingDamage a, WeaponFloatingDamage b)
        {
            return !(a == b);
        }
    }
}
