/*
 * A marker component with no fields, tracked only by presence on an entity. Copy adds or deletes
 * it in the target TableSet to match the source, and any two instances compare equal.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Оружие опущено
    public sealed class WeaponLowered : IComponent
    {
        public WeaponLowered()
        {
        }

        /// <summary>
        /// There is nothing to reset in a class with no fields.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// This is always false, since the class has no fields to differ.
        /// </summary>
        public static bool DifferForPack(WeaponLowered c1, WeaponLowered c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is WeaponLowered && (WeaponLowered) obj == this;
        }

        /// <summary>
        /// The first branch adds the component when only from has it. The second deletes it when
        /// only to has it. Matching states need no change.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            if (to[id].WeaponLowered == null && from[id].WeaponLowered != null)
                to[id].AddWeaponLowered();
            else if (to[id].WeaponLowered != null && from[id].WeaponLowered == null)
                to[id].DelWeaponLowered();
        }

        /// <summary>
        /// null equals only null, and any two instances are equal regardless of identity.
        /// </summary>
        public static bool operator ==(WeaponLowered a, WeaponLowered b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            return true;
        }

        /// <summary>
        /// This is the inverse of ==, so it is true only when one side is null and the other is
        /// not.
        /// </summary>
        public static bool operator !=(WeaponLowered a, WeaponLowered b)
        {
            return !(a == b);
        }
    }
}
