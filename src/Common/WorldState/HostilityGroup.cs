/*
 * Wraps one HostilityLayer value as an ECS component. Reset sets it to HostilityLayer.None, and
 * Copy mirrors it across TableSets for one entity id. DifferForPack and == both compare that
 * single value exactly, so for two non-null components they always agree.
 */
namespace Aftermath.Common.WorldState
{
    public sealed class HostilityGroup : ECS.IComponent
    {
        #region Components

        public HostilityLayer HostilityLayer;
        #endregion

        public void Reset()
        {
            HostilityLayer = HostilityLayer.None;
        }

        public static bool DifferForPack(HostilityGroup c1, HostilityGroup c2)
        {
            if (c1.HostilityLayer != c2.HostilityLayer) { return true; }

            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is HostilityGroup && (HostilityGroup)obj == this;

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            HostilityGroup from2 = from[id].HostilityGroup;
            // When the source entity has no group the destination's is removed, so Copy clears a
            // group as well as setting one.
            if (from2 == null) { to[id].DelHostilityGroup(); return; }
            HostilityGroup to2 = to[id].HostilityGroup;
            if (to2 == null) { to2 = to[id].AddHostilityGroup(); }

            to2.HostilityLayer = from2.HostilityLayer;
        }

        public static bool operator ==(HostilityGroup a, HostilityGroup b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            if (a.HostilityLayer != b.HostilityLayer) { return false; }

            return true;
        }

        public static bool operator !=(HostilityGroup a, HostilityGroup b) => !(a == b);
    }
}
