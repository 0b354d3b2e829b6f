/*
 * Stores hit points, a maximum, the last damage time and a display percentage as an ECS component.
 * Copy carries all four fields across TableSets, but DifferForPack and == look only at
 * DisplayPercent. A change to Hp, Max or LastDamageTime that leaves DisplayPercent the same counts
 * as no change.
 */
namespace Aftermath.Common.WorldState
{
    public sealed class Health : ECS.IComponent
    {
        #region Components

        public int DisplayPercent;
        public int Hp;
        public int LastDamageTime;
        public uint Max;
        #endregion

        public void Reset()
        {
            DisplayPercent = 0;
            Hp = 0;
            LastDamageTime = 0;
            Max = 0;
        }

        /// <summary>
        /// Example: Hp 80 against Hp 75, with DisplayPercent 80 on both, returns false.
        /// </summary>
        public static bool DifferForPack(Health c1, Health c2)
        {
            if (c1.DisplayPercent != c2.DisplayPercent) { return true; }

            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is Health && (Health)obj == this;

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            Health from2 = from[id].Health;
            // Deleting and returning when the source has no Health keeps the destination in step
            // and avoids reading a null from2.
            if (from2 == null) { to[id].DelHealth(); return; }
            Health to2 = to[id].Health;
            if (to2 == null) { to2 = to[id].AddHealth(); }

            to2.DisplayPercent = from2.DisplayPercent;
            to2.Hp = from2.Hp;
            to2.LastDamageTime = from2.LastDamageTime;
            to2.Max = from2.Max;
        }

        public static bool operator ==(Health a, Health b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            if (a.DisplayPercent != b.DisplayPercent) { return false; }

            return true;
        }

        public static bool operator !=(Health a, Health b) => !(a == b);
    }
}
