/*
 * Holds a damage multiplier, a time value and a WeaponDamageChangeTrend for an entity's component,
 * with reset, copy and comparison helpers. Reset sets Trend to Increasing. The comparisons differ:
 * DifferForPack tests every field exactly, while == gives the multiplier a 0.01 tolerance and
 * compares Time and Trend exactly.
 */
using System;
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.Weapons;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Изменения урона оружия
    public sealed class WeaponDamageChanging : IComponent
    {
        public float Multiplier;

        public int Time;

        public WeaponDamageChangeTrend Trend;

        public WeaponDamageChanging()
        {
        }

        public void Reset()
        {
            Multiplier = 0;
            Time = 0;
            Trend = WeaponDamageChangeTrend.Increasing;
        }

        /// <summary>
        /// A multiplier of 1.50 against 1.505 returns true here, while == treats the pair as equal
        /// because the gap of 0.005 is within 0.01.
        /// </summary>
        public static bool DifferForPack(WeaponDamageChanging c1, WeaponDamageChanging c2)
        {
            if (c1.Multiplier != c2.Multiplier)
                return true;
            if (c1.Time != c2.Time)
                return true;
            if (c1.Trend != c2.Trend)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is WeaponDamageChanging && (WeaponDamageChanging) obj == this;
        }

        /// <summary>
        /// Deletes the destination component when the source entity has none; otherwise it reuses
        /// or adds one and copies the multiplier, time and trend.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].WeaponDamageChanging;
            if (fc == null)
            {
                to[id].DelWeaponDamageChanging();
                return;
            }

            var tc = to[id].WeaponDamageChanging;
            if (tc == null)
                tc = to[id].AddWeaponDamageChanging();
            tc.Multiplier = fc.Multiplier;
            tc.Time = fc.Time;
            tc.Trend = fc.Trend;
        }

        /// <summary>
        /// Only Multiplier uses the tolerance; a one-unit change in Time or any change of Trend
        /// makes the instances unequal.
        /// </summary>
        public static bool operator ==(WeaponDamageChanging a, WeaponDamageChanging b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;
            if (Math.Abs(a.Multiplier - b.Multiplier) > 0.01f)
                return false;
            if (a.Time != b.Time)
                return false;
            if (a.Trend != b.Trend)
                return false;

            return true;
        }

        public static bool operator !=(WeaponDamageChanging a, WeaponDamageChanging b)
        {
            return !(a == b);
        }
    }
}
