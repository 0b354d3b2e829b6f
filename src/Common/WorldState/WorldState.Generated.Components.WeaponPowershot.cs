/*
 * A data-less marker component. Whether an entity has it is all it records. Copy mirrors that
 * presence from a source TableSet into a target, and equality only distinguishes null from an
 * instance.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Оружие готово использовать заряд
    public sealed class WeaponPowershot : IComponent
    {
        public WeaponPowershot()
        {
        }

        /// <summary>
        /// This is empty because the component stores no fields.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// With no fields to compare, this returns false for every pair.
        /// </summary>
        public static bool DifferForPack(WeaponPowershot c1, WeaponPowershot c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // The type check guards the cast, and == then returns true for any non-null instance.
            return obj is WeaponPowershot && (WeaponPowershot) obj == this;
        }

        /// <summary>
        /// For example, if to lacks the component and from has it, AddWeaponPowershot creates one
        /// in to. The component has no data to copy beyond that.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            if (to[id].WeaponPowershot == null &&
                from[id].WeaponPowershot != null)
                to[id].AddWeaponPowershot();
            else if (to[id].WeaponPowershot != null &&
                from[id].WeaponPowershot == null)
                to[id].DelWeaponPowershot();
        }

        /// <summary>
        /// The result is true when both sides are null or both are instances, and false when
        /// exactly one is null.
        /// </summary>
        public static bool operator ==(WeaponPowershot a, WeaponPowershot b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            return true;
        }

        public static bool operator !=(WeaponPowershot a, WeaponPowershot b)
        {
            return !(a == b);
        }
    }
}
