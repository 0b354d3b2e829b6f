/*
 * Holds a client time delta and a last-input time for an entity. Copy carries both fields between
 * table sets. Both == and DifferForPack ignore the fields and report only presence, so two
 * non-null instances always compare equal.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class Avatar : IComponent
    {
        public int DeltaTimeWithClient;
        public int LastInputTime;

        public void Reset()
        {
            DeltaTimeWithClient = 0;
            LastInputTime = 0;
        }

        /// <summary>
        /// Always returns false, so changes to DeltaTimeWithClient or LastInputTime never count as
        /// a difference.
        /// </summary>
        public static bool DifferForPack(Avatar c1, Avatar c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is Avatar && (Avatar)obj == this;
        }

        /// <summary>
        /// Removes the target row when the source has none. Otherwise it reuses or adds the target
        /// row and copies both ints.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cf = from[id].Avatar;
            if (cf == null)
            {
                to[id].DelAvatar();
                return;
            }
            var ct = to[id].Avatar;
            if (ct == null) ct = to[id].AddAvatar();
            ct.DeltaTimeWithClient = cf.DeltaTimeWithClient;
            ct.LastInputTime = cf.LastInputTime;
        }

        /// <summary>
        /// Field values play no part; only null-ness matters.
        /// </summary>
        public static bool operator ==(Avatar a, Avatar b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            return true;
        }

        public static bool operator !=(Avatar a, Avatar b)
        {
            return !(a == b);
        }
    }
}
