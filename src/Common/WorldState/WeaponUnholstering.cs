/*
 * Holds when a weapon finishes being drawn, as a component whose presence on an entity marks the
 * state and whose FinishTime marks its end. Copy makes the target TableSet's entry for one id
 * mirror the source. It removes the entry when the source has none, and otherwise creates it if
 * needed before copying FinishTime. DifferForPack and == treat instances as the same exactly when
 * their FinishTime values are equal.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// The weapon is being drawn until FinishTime.
    /// </summary>
    public sealed class WeaponUnholstering : IComponent
    {
        public int FinishTime;

        public WeaponUnholstering()
        {
        }

        public void Reset()
        {
            // Zero is also what a new instance holds, so a reset component matches a fresh one.
            FinishTime = 0;
        }

        public static bool DifferForPack(WeaponUnholstering c1, WeaponUnholstering c2)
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
            // Equals requires the argument to be a WeaponUnholstering and then defers to ==, so
            // FinishTime decides the result.
            return obj is WeaponUnholstering && (WeaponUnholstering) obj == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].WeaponUnholstering;
            if (fc == null)
            {
                to[id].DelWeaponUnholstering();
                return;
            }

            var tc = to[id].WeaponUnholstering;
            if (tc == null)
                tc = to[id].AddWeaponUnholstering();
            tc.FinishTime = fc.FinishTime;
        }

        public static bool operator ==(WeaponUnholstering a, WeaponUnholstering b)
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

        public static bool operator !=(WeaponUnholstering a, WeaponUnholstering b)
        {
            return !(a == b);
        }
    }
}
