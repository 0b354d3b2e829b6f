/*
 * Holds a target id and a float value as a component on an entity in a TableSet, with helpers to
 * reset it, copy it between two TableSets by entity id, and compare two instances. The two
 * comparisons differ: DifferForPack tests both fields exactly, while == lets Value drift by up to
 * 0.01 and Equals goes through ==.
 */
using System;
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Статическое замедление
    public sealed class StaticSlowingEffect : IComponent
    {
        public uint TargetId;

        public float Value;

        public StaticSlowingEffect()
        {
        }

        public void Reset()
        {
            TargetId = 0;
            Value = 0;
        }

        /// <summary>
        /// Returns true at the first field that differs exactly. For example, Value 1.000 against
        /// 1.005 counts as a difference here, even though == treats them as equal.
        /// </summary>
        public static bool DifferForPack(StaticSlowingEffect c1, StaticSlowingEffect c2)
        {
            if (c1.TargetId != c2.TargetId)
                return true;
            if (c1.Value != c2.Value)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is StaticSlowingEffect && (StaticSlowingEffect) obj == this;
        }

        /// <summary>
        /// Mirrors the source entity's component onto the destination entity with the same id. If
        /// the source has none, the destination's one is deleted; otherwise the destination's
        /// instance is reused or added and both fields are overwritten.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].StaticSlowingEffect;
            if (fc == null)
            {
                to[id].DelStaticSlowingEffect();
                return;
            }

            var tc = to[id].StaticSlowingEffect;
            if (tc == null)
                tc = to[id].AddStaticSlowingEffect();
            tc.TargetId = fc.TargetId;
            tc.Value = fc.Value;
        }

        public static bool operator ==(StaticSlowingEffect a, StaticSlowingEffect b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;
            if (a.TargetId != b.TargetId)
                return false;
            if (Math.Abs(a.Value - b.Value) > 0.01f)
                return false;

            return true;
        }

        public static bool operator !=(StaticSlowingEffect a, StaticSlowingEffect b)
        {
            return !(a == b);
        }
    }
}
