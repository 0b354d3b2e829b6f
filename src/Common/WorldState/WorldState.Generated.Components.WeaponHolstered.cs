/*
 * A marker component whose only meaning is being present on an entity or not. Copy syncs that
 * presence between two TableSets for a given id, and equality reduces to whether each side is
 * null.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Оружие убрано в кобуру
    public sealed class WeaponHolstered : IComponent
    {
        public WeaponHolstered()
        {
        }

        public void Reset()
        {
        }

        /// <summary>
        /// There is no data to compare, so this reports no difference for any pair.
        /// </summary>
        public static bool DifferForPack(WeaponHolstered c1, WeaponHolstered c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Any WeaponHolstered passes, because the == it calls treats every pair of instances
            // as equal.
            return obj is WeaponHolstered && (WeaponHolstered) obj == this;
        }

        /// <summary>
        /// For example, if to has it and from does not, DelWeaponHolstered removes it from to. If
        /// neither has it, nothing happens.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            if (to[id].WeaponHolstered == null &&
                from[id].WeaponHolstered != null)
                to[id].AddWeaponHolstered();
            else if (to[id].WeaponHolstered != null &&
                from[id].WeaponHolstered == null)
                to[id].DelWeaponHolstered();
        }

        /// <summary>
        /// Only null checks decide the result. Two distinct instances still compare equal.
        /// </summary>
        public static bool operator ==(WeaponHolstered a, WeaponHolstered b)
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
        /// This is the negation of ==, so it is true only when exactly one side is null.
        /// </summary>
        public static bool operator !=(WeaponHolstered a, WeaponHolstered b)
        {
            return !(a == b);
        }
    }
}
