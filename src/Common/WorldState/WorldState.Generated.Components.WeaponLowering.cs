/*
 * Holds one finish time for an entity's component, laid out like WeaponHolstering but as its own
 * component type with separate add and delete calls. The single integer field is reset to zero,
 * copied by id between TableSets, and compared exactly by both DifferForPack and ==.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Оружие опускается
    public sealed class WeaponLowering : IComponent
    {
        public int FinishTime;

        public WeaponLowering()
        {
        }

        public void Reset()
        {
            FinishTime = 0;
        }

        /// <summary>
        /// For example, FinishTime 500 against 500 gives false, and any unequal pair gives true.
        /// </summary>
        public static bool DifferForPack(WeaponLowering c1, WeaponLowering c2)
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
            return obj is WeaponLowering && (WeaponLowering) obj == this;
        }

        /// <summary>
        /// A missing source component removes the destination one, so after the call both TableSets
        /// agree on whether the entity has this component.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].WeaponLowering;
            if (fc == null)
            {
                to[id].DelWeaponLowering();
                return;
            }

            var tc = to[id].WeaponLowering;
            if (tc == null)
                tc = to[id].AddWeaponLowering();
            tc.FinishTime = fc.FinishTime;
        }

        public static bool operator ==(WeaponLowering a, WeaponLowering b)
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

        public static bool operator !=(WeaponLowering a, WeaponLowering b)
        {
            return !(a == b);
        }
    }
}
