/*
 * Holds a healer's radius, speed and start tick as an ECS component, with reset, copy across
 * TableSets, and two comparisons. HealSpeed is reset and copied but left out of both DifferForPack
 * and ==, so a change to the speed alone is not seen as a change.
 */
using System;

namespace Aftermath.Common.WorldState
{
    public sealed class Healer : ECS.IComponent
    {
        #region Components

        public float HealRadius;
        public float HealSpeed;
        public int StartHealTick;

        #endregion

        public void Reset()
        {
            HealRadius = 0;
            HealSpeed = 0;
            StartHealTick = 0;
        }

        /// <summary>
        /// Radius is compared exactly here, while == allows 0.01 of slack. Example: 2.000 against
        /// 2.005 differs for pack but is equal under ==. StartHealTick must match exactly in both.
        /// </summary>
        public static bool DifferForPack(Healer c1, Healer c2)
        {
            if (c1.HealRadius != c2.HealRadius) { return true; }
            if (c1.StartHealTick != c2.StartHealTick) { return true; }

            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is Healer && (Healer)obj == this;

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            Healer from2 = from[id].Healer;
            // Deleting and returning when the source has no Healer keeps the destination in step
            // and avoids reading a null from2.
            if (from2 == null) { to[id].DelHealer(); return; }
            Healer to2 = to[id].Healer;
            if (to2 == null) { to2 = to[id].AddHealer(); }

            to2.HealRadius = from2.HealRadius;
            to2.HealSpeed = from2.HealSpeed;
            to2.StartHealTick = from2.StartHealTick;
        }

        public static bool operator ==(Healer a, Healer b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            if (Math.Abs(a.HealRadius - b.HealRadius) > 0.01f) { return false; }

            if (a.StartHealTick != b.StartHealTick) { return false; }

            return true;
        }

        public static bool operator !=(Healer a, Healer b) => !(a == b);
    }
}
