/*
 * Keeps the direction of the last damage as a two-component vector in an ECS component. Reset sets
 * it to the default vector, and Copy mirrors it across TableSets for one entity id. DifferForPack
 * flags any exact change in x or y, while == accepts a difference of up to 0.01 on each axis
 * separately.
 */
using System;

namespace Aftermath.Common.WorldState
{
    public sealed class LastDamageDirection : ECS.IComponent
    {
        #region Components

        public Volatile.Vector2 LastDamageDirectionVector;

        #endregion

        public void Reset()
        {
            LastDamageDirectionVector = default(Volatile.Vector2);
        }

        public static bool DifferForPack(LastDamageDirection c1, LastDamageDirection c2)
        {
            // Exact comparison: x 0.500 against 0.501 counts as a change here, while == treats the
            // two vectors as equal.
            if (c1.LastDamageDirectionVector.x != c2.LastDamageDirectionVector.x ||
                c1.LastDamageDirectionVector.y != c2.LastDamageDirectionVector.y) { return true; }

            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is LastDamageDirection && (LastDamageDirection)obj == this;

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            LastDamageDirection from2 = from[id].LastDamageDirection;
            if (from2 == null) { to[id].DelLastDamageDirection(); return; }
            LastDamageDirection to2 = to[id].LastDamageDirection;
            if (to2 == null) { to2 = to[id].AddLastDamageDirection(); }

            to2.LastDamageDirectionVector = from2.LastDamageDirectionVector;
        }

        public static bool operator ==(LastDamageDirection a, LastDamageDirection b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            // Each axis is tested on its own rather than by distance: (0, 0) and (0.009, 0.009)
            // are equal even though they are about 0.0127 apart.
            if (Math.Abs(a.LastDamageDirectionVector.x - b.LastDamageDirectionVector.x) > 0.01f ||
                Math.Abs(a.LastDamageDirectionVector.y - b.LastDamageDirectionVector.y) > 0.01f) { return false; }

            return true;
        }

        public static bool operator !=(LastDamageDirection a, LastDamageDirection b) => !(a == b);
    }
}
