/*
 * A component with no fields, used only as a marker: whether an entity has one is its entire
 * state. Copy, == and DifferForPack all come down to presence. Any two present markers are
 * interchangeable.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class Aimable : IComponent
    {

        public void Reset()
        {
        }

        /// <summary>
        /// There are no fields to compare, so two present markers never differ.
        /// </summary>
        public static bool DifferForPack(Aimable c1, Aimable c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is Aimable && (Aimable)obj == this;
        }

        /// <summary>
        /// Adds or removes the record so the target matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // When both sides have the marker, or neither does, nothing changes. Because no row is
            // reused or overwritten, an existing target instance is kept as it is.
            if (to[id].Aimable == null && from[id].Aimable != null)
                to[id].AddAimable();
            else if (to[id].Aimable != null && from[id].Aimable == null)
                to[id].DelAimable();
    }

        public static bool operator ==(Aimable a, Aimable b)
        {
            // Two non-null markers are always equal, because nothing beyond presence exists to
            // compare.
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            return true;
        }

        public static bool operator !=(Aimable a, Aimable b)
        {
            return !(a == b);
        }
    }
}
