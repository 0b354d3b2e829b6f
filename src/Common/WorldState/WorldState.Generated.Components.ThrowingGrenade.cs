/*
 * Stores aim magnitude, finish time and throw angle for an entity's component, with reset, copy
 * and comparison helpers shaped like those of the neighbouring components. Copy transfers all
 * three fields between TableSets, but neither comparison looks at any field.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Граната в полёте
    public sealed class ThrowingGrenade : IComponent
    {
        public float AimMagnitude;

        public int FinishTime;

        public float ThrowAngle;

        public ThrowingGrenade()
        {
        }

        public void Reset()
        {
            AimMagnitude = 0;
            FinishTime = 0;
            ThrowAngle = 0;
        }

        /// <summary>
        /// Always returns false, so two instances never count as differing here, whatever their
        /// fields hold.
        /// </summary>
        public static bool DifferForPack(ThrowingGrenade c1, ThrowingGrenade c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is ThrowingGrenade && (ThrowingGrenade) obj == this;
        }

        /// <summary>
        /// Deletes the destination component when the source entity has none; otherwise it reuses
        /// or adds one and copies all three fields.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].ThrowingGrenade;
            if (fc == null)
            {
                to[id].DelThrowingGrenade();
                return;
            }

            var tc = to[id].ThrowingGrenade;
            if (tc == null)
                tc = to[id].AddThrowingGrenade();
            tc.AimMagnitude = fc.AimMagnitude;
            tc.FinishTime = fc.FinishTime;
            tc.ThrowAngle = fc.ThrowAngle;
        }

        /// <summary>
        /// Only null-ness is checked, so any two non-null instances are equal, and Equals also
        /// returns true for them.
        /// </summary>
        public static bool operator ==(ThrowingGrenade a, ThrowingGrenade b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            return true;
        }

        public static bool operator !=(ThrowingGrenade a, ThrowingGrenade b)
        {
            return !(a == b);
        }
    }
}
