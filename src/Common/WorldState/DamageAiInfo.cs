/*
 * Holds one victim reference as a component. DifferForPack and == both treat two nulls as equal, a
 * single null as a difference, and otherwise compare Id, so they agree for any pair of non-null
 * instances. Copy removes, reuses or adds the component in the target set and resolves Victim by
 * Id there.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class DamageAiInfo : IComponent
    {
        public Entity Victim; // $id

        #region Pool

        ///<remarks> Для использования в ReactiveSystem </remarks>
        public void Reset()
        {
            // Clearing the reference stops a pooled instance from still pointing at a previous
            // victim.
            Victim = null;
        }

        public static bool DifferForPack(DamageAiInfo c1, DamageAiInfo c2)
        {
            bool isNull1 = c1.Victim == null;
            bool isNull2 = c2.Victim == null;
            if (isNull1 != isNull2)
                return true;
            if (!isNull1 && c1.Victim.Id != c2.Victim.Id)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is DamageAiInfo && ((DamageAiInfo) obj) == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cFrom = from[id].DamageAiInfo;
            if (cFrom == null)
            {
                // When the source has no component, the target's is deleted and no lookup is made.
                to[id].DelDamageAiInfo();
                return;
            }

            var cTo = to[id].DamageAiInfo;
            if (cTo == null)
                cTo = to[id].AddDamageAiInfo();

            // The destination set's entity with the same Id is used, so the copy does not keep the
            // source set's object.
            cTo.Victim = cFrom.Victim == null ? null : to[cFrom.Victim.Id];
        }

        public static bool operator ==(DamageAiInfo a, DamageAiInfo b)
        {
            // Casting to object avoids calling this operator recursively during the null checks.
            if ((object) a == null && (object) b == null)
                return true;
            if ((object) a == null && (object) b != null)
                return false;
            if ((object) a != null && (object) b == null)
                return false;
            if (a.Victim == null && b.Victim != null)
                return false;
            if (a.Victim != null && b.Victim == null)
                return false;
            if (a.Victim != null && b.Victim != null && a.Victim.Id != b.Victim.Id)
                return false;

            return true;
        }

        public static bool operator !=(DamageAiInfo a, DamageAiInfo b)
        {
            return !(a == b);
        }

        #endregion
    }
}
