/*
 * Pairs two avatar ids in an ECS component. The ids are plain uints, not Entity references, so
 * Copy transfers them unchanged instead of looking entities up in the destination TableSet.
 * DifferForPack and == both compare the two ids exactly and by position, so (1, 2) and (2, 1)
 * differ.
 */
namespace Aftermath.Common.WorldState
{
    public sealed class LineOfSight : ECS.IComponent
    {
        #region Components

        public uint Avatar1Id;
        public uint Avatar2Id;

        #endregion

        public void Reset()
        {
            Avatar1Id = 0;
            Avatar2Id = 0;
        }

        public static bool DifferForPack(LineOfSight c1, LineOfSight c2)
        {
            if (c1.Avatar1Id != c2.Avatar1Id) { return true; }
            if (c1.Avatar2Id != c2.Avatar2Id) { return true; }

            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is LineOfSight && (LineOfSight)obj == this;

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            LineOfSight from2 = from[id].LineOfSight;
            if (from2 == null) { to[id].DelLineOfSight(); return; }
            LineOfSight to2 = to[id].LineOfSight;
            if (to2 == null) { to2 = to[id].AddLineOfSight(); }

            to2.Avatar1Id = from2.Avatar1Id;
            to2.Avatar2Id = from2.Avatar2Id;
        }

        public static bool operator ==(LineOfSight a, LineOfSight b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            if (a.Avatar1Id != b.Avatar1Id) { return false; }
            if (a.Avatar2Id != b.Avatar2Id) { return false; }

            return true;
        }

        public static bool operator !=(LineOfSight a, LineOfSight b) => !(a == b);
    }
}
