/*
 * Holds four uint values for an entity: a capture team id, an elapsed time, a stats id and a team
 * id. Copy mirrors presence and all four values into another TableSet. Both == and DifferForPack
 * compare every field exactly, so for non-null instances they agree.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class Beacon : IComponent
    {
        public uint CaptureTeamId;
        public uint ElapsedTime;
        public uint StatsId;
        public uint TeamId;

        public void Reset()
        {
            CaptureTeamId = 0;
            ElapsedTime = 0;
            StatsId = 0;
            TeamId = 0;
        }

        /// <summary>
        /// Both arguments must be non-null. It checks CaptureTeamId, ElapsedTime, StatsId and
        /// TeamId in that order and returns true at the first mismatch. An ElapsedTime change from
        /// 10 to 11 alone is enough.
        /// </summary>
        public static bool DifferForPack(Beacon c1, Beacon c2)
        {
            if (c1.CaptureTeamId != c2.CaptureTeamId) return true;
            if (c1.ElapsedTime != c2.ElapsedTime) return true;
            if (c1.StatsId != c2.StatsId) return true;
            if (c1.TeamId != c2.TeamId) return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is Beacon && (Beacon)obj == this;
        }

        /// <summary>
        /// Deletes the target row when the source has none. Otherwise it reuses or adds the target
        /// row and copies all four values unchanged.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cf = from[id].Beacon;
            if (cf == null)
            {
                to[id].DelBeacon();
                return;
            }
            var ct = to[id].Beacon;
            if (ct == null) ct = to[id].AddBeacon();
            ct.CaptureTeamId = cf.CaptureTeamId;
            ct.ElapsedTime = cf.ElapsedTime;
            ct.StatsId = cf.StatsId;
            ct.TeamId = cf.TeamId;
        }

        /// <summary>
        /// Both null is equal and one null is unequal. Non-null instances must match on all four
        /// fields.
        /// </summary>
        public static bool operator ==(Beacon a, Beacon b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            if (a.CaptureTeamId != b.CaptureTeamId)
                return false;
            if (a.ElapsedTime != b.ElapsedTime)
                return false;
            if (a.StatsId != b.StatsId)
                return false;
            if (a.TeamId != b.TeamId)
                return false;
            return true;
        }

        public static bool operator !=(Beacon a, Beacon b)
        {
            return !(a == b);
        }
    }
}
