/*
 * Describes a healing area as an ECS component: finish time, lifetime, amount per second, radius,
 * a healed-once flag and an owning entity. Copy mirrors it between TableSets, remapping Owner to
 * the destination set's entity with the same Id. DifferForPack and == compare every field except
 * IsHealedOnce, the first exactly and the second with a 0.01 tolerance on the two floats. Both
 * compare Owner by Id, not by reference.
 */
using System;

namespace Aftermath.Common.WorldState
{
    public sealed class HealingPool : ECS.IComponent
    {
        #region Components

        public int HealingFinishTime;
        public float HealingLifetime;
        public uint HealingPerSecond;
        public float HealingRadius;
        public bool IsHealedOnce;
        public Entity Owner;

        #endregion

        public void Reset()
        {
            HealingFinishTime = 0;
            HealingLifetime = 0;
            HealingPerSecond = 0;
            HealingRadius = 0;
            IsHealedOnce = false;
            Owner = null;
        }

        /// <summary>
        /// Returns true at the first exact mismatch. Owner counts as changed when only one side is
        /// null, or when both are set with different Ids. Both arguments must be non-null.
        /// </summary>
        public static bool DifferForPack(HealingPool c1, HealingPool c2)
        {
            if (c1.HealingFinishTime != c2.HealingFinishTime) { return true; }
            if (c1.HealingLifetime != c2.HealingLifetime) { return true; }
            if (c1.HealingPerSecond != c2.HealingPerSecond) { return true; }
            if (c1.HealingRadius != c2.HealingRadius) { return true; }
            bool c1OwnerIsNull = c1.Owner == null;
            bool c2OwnerIsNull = c2.Owner == null;
            if (c1OwnerIsNull != c2OwnerIsNull) { return true; }

            // Reached only when both Owners are null or both are set, so Owner.Id is read only in
            // the both-set case.
            if (!c1OwnerIsNull && c1.Owner.Id != c2.Owner.Id) { return true; }

            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is HealingPool && (HealingPool)obj == this;

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            HealingPool from2 = from[id].HealingPool;
            if (from2 == null) { to[id].DelHealingPool(); return; }
            HealingPool to2 = to[id].HealingPool;
            if (to2 == null) { to2 = to[id].AddHealingPool(); }

            to2.HealingFinishTime = from2.HealingFinishTime;
            to2.HealingLifetime = from2.HealingLifetime;
            to2.HealingPerSecond = from2.HealingPerSecond;
            to2.HealingRadius = from2.HealingRadius;
            to2.IsHealedOnce = from2.IsHealedOnce;
            // Looking Owner up by Id in 'to' keeps the copy from pointing into the source
            // TableSet; a null owner stays null.
            to2.Owner = from2.Owner == null ? null : to[from2.Owner.Id];
        }

        public static bool operator ==(HealingPool a, HealingPool b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            if (a.HealingFinishTime != b.HealingFinishTime) { return false; }

            // Lifetime 3.000 against 3.005 is equal here but counts as a difference in
            // DifferForPack.
            if (Math.Abs(a.HealingLifetime - b.HealingLifetime) > 0.01f) { return false; }

            if (a.HealingPerSecond != b.HealingPerSecond) { return false; }

            if (Math.Abs(a.HealingRadius - b.HealingRadius) > 0.01f) { return false; }

            if (a.Owner == null && b.Owner != null) { return false; }
            if (a.Owner != null && b.Owner == null) { return false; }
            // Owners match by Id, so two distinct Entity objects with the same Id count as equal.
            if (a.Owner != null && b.Owner != null && a.Owner.Id != b.Owner.Id) { return false; }

            return true;
        }

        public static bool operator !=(HealingPool a, HealingPool b) => !(a == b);
    }
}
