/*
 * Holds two axes and a vertex array for a collider as an ECS component, with helpers to reset,
 * compare and mirror it between TableSets. Copy makes the target entity match the source: it
 * deletes the target's component when the source has none, otherwise adds one if needed and
 * assigns every field. The equality operators allow 0.01 per axis coordinate, while DifferForPack
 * compares exactly.
 */
using Aftermath.Common.ECS;
using System;
using Volatile;

namespace Aftermath.Common.RuleBook
{
    public sealed class PrecomputedColliderData : IComponent
    {
        public Vector2 Axis1;
        public Vector2 Axis2;
        public Vector2[] Vertices;

        public PrecomputedColliderData() { }

        public void Reset() 
        {
            Axis1 = new Vector2();
            Axis2 = new Vector2();
            Vertices = null;
        }
        
        public static bool DifferForPack(PrecomputedColliderData c1, PrecomputedColliderData c2)
        {
            if (c1.Axis1.x != c2.Axis1.x || c1.Axis1.y != c2.Axis1.y) return true;
            if (c1.Axis2.x != c2.Axis2.x || c1.Axis2.y != c2.Axis2.y) return true;
            // Only the array reference is compared, so two distinct arrays holding identical
            // vertices still count as a difference.
            if (c1.Vertices != c2.Vertices) return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return (obj is PrecomputedColliderData) && ((PrecomputedColliderData)obj == this);
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var c1 = from[id].PrecomputedColliderData;
            if (c1 == null) { to[id].DelPrecomputedColliderData(); return; }

            var c2 = to[id].PrecomputedColliderData;
            if (c2 == null) { c2 = to[id].AddPrecomputedColliderData(); }

            c2.Axis1 = c1.Axis1;
            c2.Axis2 = c1.Axis2;
            // The target now holds the same Vertices array object as the source, so later changes
            // to its elements show through both TableSets.
            c2.Vertices = c1.Vertices;
        }

        public static bool operator ==(PrecomputedColliderData a, PrecomputedColliderData b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;

            // Each coordinate may differ by up to 0.01: an Axis1.x of 1.000 against 1.005 still
            // compares equal here, though DifferForPack reports it as changed.
            if (Math.Abs(a.Axis1.x - b.Axis1.x) > 0.01f || Math.Abs(a.Axis1.y - b.Axis1.y) > 0.01f) return false;
            if (Math.Abs(a.Axis2.x - b.Axis2.x) > 0.01f || Math.Abs(a.Axis2.y - b.Axis2.y) > 0.01f) return false;
            if (a.Vertices != b.Vertices) return false;

            return true;
        }

        public static bool operator !=(PrecomputedColliderData a, PrecomputedColliderData b)
        {
            return !(a == b);
        }
    }
}
