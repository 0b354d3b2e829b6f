/*
 * A marker component for entities that holds no data. Its presence on an entity is its state, Copy
 * carries that presence between TableSets, and equality only separates null from non-null.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Зарядка урона
    public sealed class WeaponDamageCharge : IComponent
    {
        public WeaponDamageCharge()
        {
        }

        public void Reset()
        {
        }

        /// <summary>
        /// This returns false for every pair, since there are no fields whose values could differ.
        /// </summary>
        public static bool DifferForPack(WeaponDamageCharge c1, WeaponDamageCharge c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // The type check runs before the operator, so any WeaponDamageCharge object equals
            // this one.
            return obj is WeaponDamageCharge && (WeaponDamageCharge) obj == this;
        }

        /// <summary>
        /// For example, if from has the component and to does not, to gets a fresh one through
        /// AddWeaponDamageCharge. If both have it, to is left untouched.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            if (to[id].WeaponDamageCharge == null &&
                from[id].WeaponDamageCharge != null)
                to[id].AddWeaponDamageCharge();
            else if (to[id].WeaponDamageCharge != null &&
                from[id].WeaponDamageCharge == null)
                to[id].DelWeaponDamageCharge();
        }

        /// <summary>
        /// null == null is true, and null against an instance is false. Two instances are true
        /// whatever their identity.
        /// </summary>
        public static bool operator ==(WeaponDamageCharge a, WeaponDamageCharge b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            return true;
        }

        public static bool operator !=(WeaponDamageCharge a, WeaponDamageCharge b)
        {
            return !(a == b);
        }
    }
}
