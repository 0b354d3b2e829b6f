/*
 * Holds a Source entity, a Target entity and a time value for one entity. Copy mirrors all three
 * into another TableSet and remaps both entity references to that set by Id. Both == and
 * DifferForPack ignore the fields entirely and compare presence only.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class AssistTracking : IComponent
    {
        public Entity Source;
        public Entity Target;
        public int Time;

        public void Reset()
        {
            Source = null;
            Target = null;
            Time = 0;
        }

        /// <summary>
        /// Always returns false, so Source, Target and Time changes are never reported as
        /// differences.
        /// </summary>
        public static bool DifferForPack(AssistTracking c1, AssistTracking c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is AssistTracking && (AssistTracking)obj == this;
        }

        /// <summary>
        /// Source and Target are replaced with to[Id], so after the copy they refer to entities in
        /// the target set rather than the source set. A null reference stays null.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cf = from[id].AssistTracking;
            if (cf == null)
            {
                to[id].DelAssistTracking();
                return;
            }
            var ct = to[id].AssistTracking;
            if (ct == null) ct = to[id].AddAssistTracking();
            ct.Source = cf.Source == null ? null : to[cf.Source.Id];
            ct.Target = cf.Target == null ? null : to[cf.Target.Id];
            ct.Time = cf.Time;
        }

        /// <summary>
        /// Fields are never compared, so any two non-null instances are equal.
        /// </summary>
        public static bool operator ==(AssistTracking a, AssistTracking b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            return true;
        }

        public static bool operator !=(AssistTracking a, AssistTracking b)
        {
            return !(a == b);
        }
    }
}
