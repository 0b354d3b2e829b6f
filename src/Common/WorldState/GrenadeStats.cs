/*
 * Holds per-entity grenade settings (barrier, explosion and heal values) as an ECS component and
 * gives the table-set code four operations on them. Reset zeroes every field so an instance can be
 * reused. Copy mirrors the component for one entity id from one TableSet into another.
 * DifferForPack looks for any exact change across all twelve fields, while the == operator (and
 * Equals through it) compares the same fields with a 0.01 tolerance on floats. Because the
 * precision differs, two instances can be equal under == yet still differ for pack.
 */
using System;

namespace Aftermath.Common.WorldState
{
    public sealed class GrenadeStats : ECS.IComponent
    {
        #region Components

        public float GrenadeBarrierDamageReduction;
        public float GrenadeBarrierLifetime;
        public bool GrenadeBarrierMode;
        public bool GrenadeContactExplosingMode;
        public bool GrenadeExplosingDamageMode;
        public uint GrenadeExplosingMaxDamage;
        public uint GrenadeExplosingMinDamage;
        public float GrenadeExplosingRadius;
        public float GrenadeExplosingTime;
        public float GrenadeHealLifetime;
        public bool GrenadeHealMode;
        public uint GrenadeHealStrength;

        #endregion

        /// <summary>
        /// Returns every field to 0 or false so a reused instance carries nothing over; a new field
        /// needs a line here and in Copy, DifferForPack and == to stay in step.
        /// </summary>
        public void Reset()
        {
            GrenadeBarrierDamageReduction = 0;
            GrenadeBarrierLifetime = 0;
            GrenadeBarrierMode = false;
            GrenadeContactExplosingMode = false;
            GrenadeExplosingDamageMode = false;
            GrenadeExplosingMaxDamage = 0;
            GrenadeExplosingMinDamage = 0;
            GrenadeExplosingRadius = 0;
            GrenadeExplosingTime = 0;
            GrenadeHealLifetime = 0;
            GrenadeHealMode = false;
            GrenadeHealStrength = 0;
        }

        /// <summary>
        /// Stops at the first exact mismatch and returns true, or returns false if all twelve
        /// fields match. Both arguments are dereferenced without null checks, so callers must pass
        /// two live components. Example: radius 5.000 against 5.004 returns true here, although ==
        /// treats the two as equal.
        /// </summary>
        public static bool DifferForPack(GrenadeStats c1, GrenadeStats c2)
        {
            if (c1.GrenadeBarrierDamageReduction != c2.GrenadeBarrierDamageReduction) { return true; }
            if (c1.GrenadeBarrierLifetime != c2.GrenadeBarrierLifetime) { return true; }
            if (c1.GrenadeBarrierMode != c2.GrenadeBarrierMode) { return true; }
            if (c1.GrenadeContactExplosingMode != c2.GrenadeContactExplosingMode) { return true; }
            if (c1.GrenadeExplosingDamageMode != c2.GrenadeExplosingDamageMode) { return true; }
            if (c1.GrenadeExplosingMaxDamage != c2.GrenadeExplosingMaxDamage) { return true; }
            if (c1.GrenadeExplosingMinDamage != c2.GrenadeExplosingMinDamage) { return true; }
            if (c1.GrenadeExplosingRadius != c2.GrenadeExplosingRadius) { return true; }
            if (c1.GrenadeExplosingTime != c2.GrenadeExplosingTime) { return true; }
            if (c1.GrenadeHealLifetime != c2.GrenadeHealLifetime) { return true; }
            if (c1.GrenadeHealMode != c2.GrenadeHealMode) { return true; }
            if (c1.GrenadeHealStrength != c2.GrenadeHealStrength) { return true; }

            return false;
        }

        /// <summary>
        /// Keeps the inherited hash instead of deriving one from the fields.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Goes through the overloaded == below, so Equals gets its null handling and 0.01 float
        /// tolerance; any argument that is not a GrenadeStats gives false.
        /// </summary>
        public override bool Equals(object obj)
            => obj is GrenadeStats && (GrenadeStats)obj == this;

        /// <summary>
        /// Makes the component on entity id in 'to' match the one in 'from'. If the source has
        /// none, the target's is deleted. Otherwise the target's is reused or added, then every
        /// field is overwritten.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            GrenadeStats from2 = from[id].GrenadeStats;
            // The early return is required because the field copies below read from2.
            if (from2 == null) { to[id].DelGrenadeStats(); return; }
            GrenadeStats to2 = to[id].GrenadeStats;
            if (to2 == null) { to2 = to[id].AddGrenadeStats(); }

            to2.GrenadeBarrierDamageReduction = from2.GrenadeBarrierDamageReduction;
            to2.GrenadeBarrierLifetime = from2.GrenadeBarrierLifetime;
            to2.GrenadeBarrierMode = from2.GrenadeBarrierMode;
            to2.GrenadeContactExplosingMode = from2.GrenadeContactExplosingMode;
            to2.GrenadeExplosingDamageMode = from2.GrenadeExplosingDamageMode;
            to2.GrenadeExplosingMaxDamage = from2.GrenadeExplosingMaxDamage;
            to2.GrenadeExplosingMinDamage = from2.GrenadeExplosingMinDamage;
            to2.GrenadeExplosingRadius = from2.GrenadeExplosingRadius;
            to2.GrenadeExplosingTime = from2.GrenadeExplosingTime;
            to2.GrenadeHealLifetime = from2.GrenadeHealLifetime;
            to2.GrenadeHealMode = from2.GrenadeHealMode;
            to2.GrenadeHealStrength = from2.GrenadeHealStrength;
        }

        /// <summary>
        /// Two nulls are equal and a null against a non-null is unequal; otherwise fields are
        /// compared in order and the first mismatch returns false.
        /// </summary>
        public static bool operator ==(GrenadeStats a, GrenadeStats b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            // Float fields match within 0.01: 2.000 and 2.009 are equal, 2.000 and 2.02 are not.
            // Integer and bool fields must match exactly.
            if (Math.Abs(a.GrenadeBarrierDamageReduction - b.GrenadeBarrierDamageReduction) > 0.01f) { return false; }

            if (Math.Abs(a.GrenadeBarrierLifetime - b.GrenadeBarrierLifetime) > 0.01f) { return false; }

            if (a.GrenadeBarrierMode != b.GrenadeBarrierMode) { return false; }

            if (a.GrenadeContactExplosingMode != b.GrenadeContactExplosingMode) { return false; }

            if (a.GrenadeExplosingDamageMode != b.GrenadeExplosingDamageMode) { return false; }

            if (a.GrenadeExplosingMaxDamage != b.GrenadeExplosingMaxDamage) { return false; }

            if (a.GrenadeExplosingMinDamage != b.GrenadeExplosingMinDamage) { return false; }

            if (Math.Abs(a.GrenadeExplosingRadius - b.GrenadeExplosingRadius) > 0.01f) { return false; }

            if (Math.Abs(a.GrenadeExplosingTime - b.GrenadeExplosingTime) > 0.01f) { return false; }

            if (Math.Abs(a.GrenadeHealLifetime - b.GrenadeHealLifetime) > 0.01f) { return false; }

            if (a.GrenadeHealMode != b.GrenadeHealMode) { return false; }

            if (a.GrenadeHealStrength != b.GrenadeHealStrength) { return false; }

            return true;
        }

        /// <summary>
        /// Defined as the negation of ==, so both share the same tolerance and null rules.
        /// </summary>
        public static bool operator !=(GrenadeStats a, GrenadeStats b) => !(a == b);
    }
}
