/*
 * A marker component with no fields, so an entity's only state here is whether it has one. Copy
 * syncs presence alone, and both == and DifferForPack depend only on null-ness.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class AssistedAimingUser : IComponent
    {

        public void Reset()
        {
        }

        /// <summary>
        /// There is nothing to compare, so this always returns false.
        /// </summary>
        public static bool DifferForPack(AssistedAimingUser c1, AssistedAimingUser c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is AssistedAimingUser && (AssistedAimingUser)obj == this;
        }

        /// <summary>
        /// Adds or removes the marker so the target matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // When both sides have the marker, or neither does, neither branch runs and the target
            // is left untouched.
            if (to[id].AssistedAimingUser == null && from[id].AssistedAimingUser != null)
                to[id].AddAssistedAimingUser();
            else if (to[id].AssistedAimingUser != null && from[id].AssistedAimingUser == null)
                to[id].DelAssistedAimingUser();
    }

        /// <summary>
        /// Two present markers are always equal.
        /// </summary>
        public static bool operator ==(AssistedAimingUser a, AssistedAimingUser b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            return true;
        }

        public static bool operator !=(AssistedAimingUser a, AssistedAimingUser b)
        {
            return !(a == b);
        }
    }
}
