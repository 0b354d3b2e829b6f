/*
 * Holds barrier settings (a reduction percent, finish time, lifetime, radius), a blocked-damage
 * counter and an Owner entity. Copy mirrors all six fields into another TableSet and remaps Owner
 * by Id. Both == and DifferForPack skip BlockedDamageByBarrier, so a change to that counter alone
 * makes two instances neither unequal nor different. Beyond that, == compares the floats within
 * 0.01, while DifferForPack compares them exactly.
 */
using System;
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class BarrierShield : IComponent
    {
        public float BarrierDamageReductionPercent;
        public int BarrierFinishTime;
        public float BarrierLifetime;
        public float BarrierRadius;
        public uint BlockedDamageByBarrier;
        public Entity Owner;

        public void Reset()
        {
            BarrierDamageReductionPercent = 0;
            BarrierFinishTime = 0;
            BarrierLifetime = 0;
            BarrierRadius = 0;
            BlockedDamageByBarrier = 0;
            Owner = null;
        }

        /// <summary>
        /// Both arguments must be non-null. Floats use exact !=: a BarrierRadius of 2.000 against
        /// 2.004 is a difference here, yet equal under ==. Owner is compared by Id only when both
        /// owners exist.
        /// </summary>
        public static bool DifferForPack(BarrierShield c1, BarrierShield c2)
        {
            if (c1.BarrierDamageReductionPercent != c2.BarrierDamageReductionPercent) return true;
            if (c1.BarrierFinishTime != c2.BarrierFinishTime) return true;
            if (c1.BarrierLifetime != c2.BarrierLifetime) return true;
            if (c1.BarrierRadius != c2.BarrierRadius) return true;
            {
                bool n1 = c1.Owner == null, n2 = c2.Owner == null;
                if (n1 != n2) return true;
                if (!n1 && c1.Owner.Id != c2.Owner.Id) return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is BarrierShield && (BarrierShield)obj == this;
        }

        /// <summary>
        /// Deletes the target row when the source lacks one. Otherwise it overwrites every field,
        /// BlockedDamageByBarrier included, and rebinds Owner to to[Id] so it points into the
        /// target set.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cf = from[id].BarrierShield;
            if (cf == null)
            {
                to[id].DelBarrierShield();
                return;
            }
            var ct = to[id].BarrierShield;
            if (ct == null) ct = to[id].AddBarrierShield();
            ct.BarrierDamageReductionPercent = cf.BarrierDamageReductionPercent;
            ct.BarrierFinishTime = cf.BarrierFinishTime;
            ct.BarrierLifetime = cf.BarrierLifetime;
            ct.BarrierRadius = cf.BarrierRadius;
            ct.BlockedDamageByBarrier = cf.BlockedDamageByBarrier;
            ct.Owner = cf.Owner == null ? null : to[cf.Owner.Id];
        }

        /// <summary>
        /// Both null is equal and one null is unequal. Then the three floats are compared within
        /// 0.01, BarrierFinishTime is compared exactly, and Owner is compared by null-ness and Id.
        /// </summary>
        public static bool operator ==(BarrierShield a, BarrierShield b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            // For example, percents of 0.25 and 0.255 differ by 0.005 and are equal, while 0.25
            // and 0.27 differ by 0.02 and are not.
            if (System.Math.Abs(a.BarrierDamageReductionPercent - b.BarrierDamageReductionPercent) > 0.01f)
                return false;
            if (a.BarrierFinishTime != b.BarrierFinishTime)
                return false;
            if (System.Math.Abs(a.BarrierLifetime - b.BarrierLifetime) > 0.01f)
                return false;
            if (System.Math.Abs(a.BarrierRadius - b.BarrierRadius) > 0.01f)
                return false;
            if (a.Owner == null && b.Owner != null) return false;
            if (a.Owner != null && b.Owner == null) return false;
            if (a.Owner != null && b.Owner != null && a.Owner.Id != b.Owner.Id) return false;
            return true;
        }

        public static bool operator !=(BarrierShield a, BarrierShield b)
        {
            return !(a == b);
        }
    }
}
