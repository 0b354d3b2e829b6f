/*
 * Defines two ECS components, Movement and MovementExact, that each hold one velocity vector and
 * contain the same logic. Reset sets the velocity to the default vector, and Copy mirrors it for
 * one entity id from one TableSet to another. DifferForPack reports any exact change in x or y,
 * while == allows up to 0.01 per axis. Both classes therefore treat small velocity changes as
 * equal under == but as differences for packing.
 */
using System;

namespace Aftermath.Common.WorldState
{
    public sealed class Movement : ECS.IComponent
    {
        #region Components

        public Volatile.Vector2 Velocity;

        #endregion

        public void Reset()
        {
            Velocity = default(Volatile.Vector2);
        }

        /// <summary>
        /// Example: velocity (1.000, 0) against (1.004, 0) returns true here, while == considers
        /// the two equal.
        /// </summary>
        public static bool DifferForPack(Movement c1, Movement c2)
        {
            if (c1.Velocity.x != c2.Velocity.x ||
                c1.Velocity.y != c2.Velocity.y) { return true; }

            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is Movement && (Movement)obj == this;

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            Movement from2 = from[id].Movement;
            // With no source component the destination's is deleted, and the method returns before
            // reading from2.
            if (from2 == null) { to[id].DelMovement(); return; }
            Movement to2 = to[id].Movement;
            if (to2 == null) { to2 = to[id].AddMovement(); }

            to2.Velocity = from2.Velocity;
        }

        public static bool operator ==(Movement a, Movement b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            // Axes are checked separately: a difference of 0.02 in y alone makes the two unequal
            // even when x matches.
            if (Math.Abs(a.Velocity.x - b.Velocity.x) > 0.01f ||
                Math.Abs(a.Velocity.y - b.Velocity.y) > 0.01f) { return false; }

            return true;
        }

        public static bool operator !=(Movement a, Movement b) => !(a == b);
    }

    /// <summary>
    /// Same field and methods as Movement, including the 0.01 tolerance in ==; only the type and
    /// its TableSet accessors differ.
    /// </summary>
    public sealed class MovementExact : ECS.IComponent
    {
        #region Components

        public Volatile.Vector2 Velocity;

        #endregion

        public void Reset()
        {
            Velocity = default(Volatile.Vector2);
        }

        /// <summary>
        /// Exact per-axis test, identical to the one in Movement.
        /// </summary>
        public static bool DifferForPack(MovementExact c1, MovementExact c2)
        {
            if (c1.Velocity.x != c2.Velocity.x ||
                c1.Velocity.y != c2.Velocity.y) { return true; }

            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is MovementExact && (MovementExact)obj == this;

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            MovementExact from2 = from[id].MovementExact;
            if (from2 == null) { to[id].DelMovementExact(); return; }
            MovementExact to2 = to[id].MovementExact;
            if (to2 == null) { to2 = to[id].AddMovementExact(); }

            to2.Velocity = from2.Velocity;
        }

        public static bool operator ==(MovementExact a, MovementExact b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            // Uses the same 0.01 tolerance as Movement, so equality for this type is no stricter.
            if (Math.Abs(a.Velocity.x - b.Velocity.x) > 0.01f ||
                Math.Abs(a.Velocity.y - b.Velocity.y) > 0.01f) { return false; }

            return true;
        }

        public static bool operator !=(MovementExact a, MovementExact b) => !(a == b);
    }
}
