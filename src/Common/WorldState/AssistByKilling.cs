/*
 * Records a source id and a target id as plain uint values for one entity. Copy mirrors presence
 * and both ids into another TableSet. Because these are raw ids rather than Entity references,
 * they are copied as-is and not rebound to the target set. Both == and DifferForPack compare the
 * two ids exactly.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class AssistByKilling : IComponent
    {
        public uint SourceId;
        public uint TargetId;

        public void Reset()
        {
            SourceId = 0;
            TargetId = 0;
        }

        /// <summary>
        /// Both arguments must be non-null. It returns true when SourceId or TargetId differs,
        /// checking SourceId first.
        /// </summary>
        public static bool DifferForPack(AssistByKilling c1, AssistByKilling c2)
        {
            if (c1.SourceId != c2.SourceId) return true;
            if (c1.TargetId != c2.TargetId) return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is AssistByKilling && (AssistByKilling)obj == this;
        }

        /// <summary>
        /// Deletes the target row when the source has none. Otherwise it reuses or adds the target
        /// row and copies both ids unchanged.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cf = from[id].AssistByKilling;
            if (cf == null)
            {
                to[id].DelAssistByKilling();
                return;
            }
            var ct = to[id].AssistByKilling;
            if (ct == null) ct = to[id].AddAssistByKilling();
            ct.SourceId = cf.SourceId;
            ct.TargetId = cf.TargetId;
        }

        /// <summary>
        /// Both null is equal and one null is unequal. Non-null instances must match on both ids.
        /// </summary>
        public static bool operator ==(AssistByKilling a, AssistByKilling b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            if (a.SourceId != b.SourceId)
                return false;
            if (a.TargetId != b.TargetId)
                return false;
            return true;
        }

        public static bool operator !=(AssistByKilling a, AssistByKilling b)
        {
            return !(a == b);
        }
    }
}
