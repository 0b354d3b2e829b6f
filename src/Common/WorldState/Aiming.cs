/*
 * Holds two time stamps and a Vector2 direction for an entity. Copy carries all three fields
 * across table sets. However, == and DifferForPack look only at presence, so any two non-null
 * instances compare equal and never differ.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class Aiming : IComponent
    {
        public uint ClientTime;
        public Vector2 Direction;
        public uint WorldTime;

        public void Reset()
        {
            ClientTime = 0;
            Direction = default(Vector2);
            WorldTime = 0;
        }

        /// <summary>
        /// Always returns false, whatever the field values. A change to ClientTime, Direction or
        /// WorldTime alone is never reported as a difference.
        /// </summary>
        public static bool DifferForPack(Aiming c1, Aiming c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is Aiming && (Aiming)obj == this;
        }

        /// <summary>
        /// Removes the target row when the source has none. Otherwise it reuses or adds the target
        /// row and assigns all three fields from the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cf = from[id].Aiming;
            if (cf == null)
            {
                to[id].DelAiming();
                return;
            }
            var ct = to[id].Aiming;
            if (ct == null) ct = to[id].AddAiming();
            ct.ClientTime = cf.ClientTime;
            ct.Direction = cf.Direction;
            ct.WorldTime = cf.WorldTime;
        }

        /// <summary>
        /// The fields are never compared; only null-ness decides the result.
        /// </summary>
        public static bool operator ==(Aiming a, Aiming b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            return true;
        }

        public static bool operator !=(Aiming a, Aiming b)
        {
            return !(a == b);
        }
    }
}
