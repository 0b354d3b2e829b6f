/*
 * A marker component without fields. Copy brings the target TableSet's presence for one id in line
 * with the source, and the comparisons treat all instances as equal.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Оружие достаётся
    public sealed class WeaponGetReady : IComponent
    {
        public WeaponGetReady()
        {
        }

        /// <summary>
        /// This is empty because there are no fields to reset.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// With no fields there is nothing to compare, so this is always false.
        /// </summary>
        public static bool DifferForPack(WeaponGetReady c1, WeaponGetReady c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is WeaponGetReady && (WeaponGetReady) obj == this;
        }

        /// <summary>
        /// Only presence is copied. The Add call takes no argument, so the source instance itself
        /// is not passed along.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            if (to[id].WeaponGetReady == null &&
                from[id].WeaponGetReady != null)
                to[id].AddWeaponGetReady();
            else if (to[id].WeaponGetReady != null &&
                from[id].WeaponGetReady == null)
                to[id].DelWeaponGetReady();
        }

        /// <summary>
        /// The three null checks settle every mixed case. Reaching the end means both sides are
        /// non-null, which counts as equal.
        /// </summary>
        public static bool operator ==(WeaponGetReady a, WeaponGetReady b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            return true;
        }

        public static bool operator !=(WeaponGetReady a, WeaponGetReady b)
        {
            return !(a == b);
        }
    }
}
