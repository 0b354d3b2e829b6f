/*
 * Holds a single team id for an entity. Copy mirrors presence and the id into another TableSet,
 * and both == and DifferForPack compare TeamId exactly.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class BeaconInvader : IComponent
    {
        public uint TeamId;

        public void Reset()
        {
            TeamId = 0;
        }

        /// <summary>
        /// Both arguments must be non-null. The result is true only when the TeamId values differ.
        /// </summary>
        public static bool DifferForPack(BeaconInvader c1, BeaconInvader c2)
        {
            if (c1.TeamId != c2.TeamId) return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is BeaconInvader && (BeaconInvader)obj == this;
        }

        /// <summary>
        /// A missing source row deletes the target row. Otherwise the target row is reused or
        /// added, and TeamId is set from the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cf = from[id].BeaconInvader;
            if (cf == null)
            {
                to[id].DelBeaconInvader();
                return;
            }
            var ct = to[id].BeaconInvader;
            if (ct == null) ct = to[id].AddBeaconInvader();
            ct.TeamId = cf.TeamId;
        }

        /// <summary>
        /// After the null checks, equality depends on TeamId alone.
        /// </summary>
        public static bool operator ==(BeaconInvader a, BeaconInvader b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            if (a.TeamId != b.TeamId)
                return false;
            return true;
        }

        public static bool operator !=(BeaconInvader a, BeaconInvader b)
        {
            return !(a == b);
        }
    }
}
