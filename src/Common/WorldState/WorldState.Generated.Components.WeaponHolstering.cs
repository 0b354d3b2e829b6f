/*
 * Carries a single finish time for an entity's component, with reset, copy and comparison helpers.
 * Every helper works on that one field, so for two non-null instances DifferForPack returns true
 * exactly when == returns false.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Оружие убирается в кобуру
    public sealed class WeaponHolstering : IComponent
    {
        public int FinishTime;

        public WeaponHolstering()
        {
        }

        public void Reset()
        {
            FinishTime = 0;
        }

        public static bool DifferForPack(WeaponHolstering c1, WeaponHolstering c2)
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
            return obj is WeaponHolstering && (WeaponHolstering) obj == this;
        }

        /// <summary>
        /// The destination component is deleted when the source has none; otherwise an existing one
        /// is reused or a new one added, and FinishTime is copied.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].WeaponHolstering;
            if (fc == null)
            {
                to[id].DelWeaponHolstering();
                return;
            }

            var tc = to[id].WeaponHolstering;
            if (tc == null)
                tc = to[id].AddWeaponHolstering();
            tc.FinishTime = fc.FinishTime;
        }

        /// <summary>
        /// Two nulls are equal and a null never equals a non-null. Otherwise FinishTime decides,
        /// with no tolerance because it is an integer.
        /// </summary>
        public static bool operator ==(WeaponHolstering a, WeaponHolstering b)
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

        public static bool operator !=(WeaponHolstering a, WeaponHolstering b)
        {
            return !(a == b);
        }
    }
}
