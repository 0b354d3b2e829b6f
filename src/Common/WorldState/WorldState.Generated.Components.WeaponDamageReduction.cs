/*
 * Stores two float values, FromDistance and FromOrientation, for an entity's component, with
 * reset, copy and comparison helpers. Copy transfers both values between TableSets, but
 * DifferForPack and == do not look at either field.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Уменьшение урона
    public sealed class WeaponDamageReduction : IComponent
    {
        public float FromDistance;

        public float FromOrientation;

        public WeaponDamageReduction()
        {
        }

        public void Reset()
        {
            FromDistance = 0;
            FromOrientation = 0;
        }

        /// <summary>
        /// Always returns false, so a change in either value never counts as a difference here.
        /// </summary>
        public static bool DifferForPack(WeaponDamageReduction c1, WeaponDamageReduction c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is WeaponDamageReduction && (WeaponDamageReduction) obj == this;
        }

        /// <summary>
        /// If the source entity has no such component, the destination one is deleted; otherwise it
        /// is reused or added and both values are copied over.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].WeaponDamageReduction;
            if (fc == null)
            {
                to[id].DelWeaponDamageReduction();
                return;
            }

            var tc = to[id].WeaponDamageReduction;
            if (tc == null)
                tc = to[id].AddWeaponDamageReduction();
            tc.FromDistance = fc.FromDistance;
            tc.FromOrientation = fc.FromOrientation;
        }

        /// <summary>
        /// After the null checks any two instances are equal, for example 0.1 against 0.9 in
        /// FromDistance, and Equals inherits this.
        /// </summary>
        public static bool operator ==(WeaponDamageReduction a, WeaponDamageReduction b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            return true;
        }

        public static bool operator !=(WeaponDamageReduction a, WeaponDamageReduction b)
        {
            return !(a == b);
        }
    }
}
