/*
 * Stores an angle and a position for an entity in the same form as Transform, but as a separate
 * component type with its own add and delete calls on the entity. As with Transform, DifferForPack
 * needs exact equality of angle, x and y, while == and Equals accept differences of up to 0.01 in
 * each.
 */
using System;
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Точные данные о положении и повороте (на клиенте используется для интерполяций положения игроков)
    public sealed class TransformExact : IComponent
    {
        public float Angle;

        public Vector2 Position;

        public TransformExact()
        {
        }

        public void Reset()
        {
            Angle = 0;
            Position = new Vector2();
        }

        /// <summary>
        /// Any exact inequality counts, so a 0.001 change in Angle returns true here even though ==
        /// would still call the instances equal.
        /// </summary>
        public static bool DifferForPack(TransformExact c1, TransformExact c2)
        {
            if (c1.Angle != c2.Angle)
                return true;
            if (c1.Position.x != c2.Position.x || c1.Position.y != c2.Position.y)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is TransformExact && (TransformExact) obj == this;
        }

        /// <summary>
        /// Deletes the destination component when the source has none; otherwise it reuses or adds
        /// one and copies the angle and position.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].TransformExact;
            if (fc == null)
            {
                to[id].DelTransformExact();
                return;
            }

            var tc = to[id].TransformExact;
            if (tc == null)
                tc = to[id].AddTransformExact();
            tc.Angle = fc.Angle;
            tc.Position = fc.Position;
        }

        /// <summary>
        /// Each of the three values is checked on its own, so the tolerance applies per axis, not
        /// to the distance between the two positions.
        /// </summary>
        public static bool operator ==(TransformExact a, TransformExact b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;
            if (Math.Abs(a.Angle - b.Angle) > 0.01f)
                return false;
            if (Math.Abs(a.Position.x - b.Position.x) > 0.01f || Math.Abs(a.Position.y - b.Position.y) > 0.01f)
                return false;

            return true;
        }

        public static bool operator !=(TransformExact a, TransformExact b)
        {
            return !(a == b);
        }
    }
}
