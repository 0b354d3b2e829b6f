/*
 * Links a source entity and a target entity, with a signed tick time, as one component.
 * Comparisons look only at the two entity references by Id. Time is copied by Copy but ignored by
 * DifferForPack and ==, so two markers that differ only in Time count as equal and unchanged.
 */
using Aftermath.Common.ECS;
using System;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class DamageMarker : IComponent
    {
        public Entity Source; // $id
        public Entity Target; // $id
        /// <summary>
        /// Time is reset to zero and carried over by Copy, but neither comparison examines it.
        /// </summary>
        public Int32 Time; // tick

        #region Pool

        ///<remarks> Для использования в ReactiveSystem </remarks>
        public void Reset()
        {
            Source = null;
            Target = null;
            Time = 0;
        }

        /// <summary>
        /// Source is checked before Target, and the first mismatch returns true. For example,
        /// Source Ids 3 and 3 with Target Ids 5 and 7 return true at the Target step.
        /// </summary>
        public static bool DifferForPack(DamageMarker c1, DamageMarker c2)
        {
            bool isNull1 = c1.Source == null;
            bool isNull2 = c2.Source == null;
            if (isNull1 != isNull2)
                return true;
            if (!isNull1 && c1.Source.Id != c2.Source.Id)
                return true;
            isNull1 = c1.Target == null;
            isNull2 = c2.Target == null;
            if (isNull1 != isNull2)
                return true;
            if (!isNull1 && c1.Target.Id != c2.Target.Id)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is DamageMarker && ((DamageMarker) obj) == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // When the source entity has no marker, the target's marker is deleted. Otherwise the
            // target's marker is reused or added before its fields are set.
            var cFrom = from[id].DamageMarker;
            if (cFrom == null)
            {
                to[id].DelDamageMarker();
                return;
            }

            var cTo = to[id].DamageMarker;
            if (cTo == null)
                cTo = to[id].AddDamageMarker();

            // Both references are resolved by Id in the destination set, and a null stays null.
            cTo.Source = cFrom.Source == null ? null : to[cFrom.Source.Id];
            cTo.Target = cFrom.Target == null ? null : to[cFrom.Target.Id];
            cTo.Time = cFrom.Time;
        }

        /// <summary>
        /// Applies the same entity rules as DifferForPack with the result inverted, and Time is not
        /// examined here either.
        /// </summary>
        public static bool operator ==(DamageMarker a, DamageMarker b)
        {
            if ((object) a == null && (object) b == null)
                return true;
            if ((object) a == null && (object) b != null)
                return false;
            if ((object) a != null && (object) b == null)
                return false;
            if (a.Source == null && b.Source != null)
                return false;
            if (a.Source != null && b.Source == null)
                return false;
            if (a.Source != null && b.Source != null && a.Source.Id != b.Source.Id)
                return false;
            if (a.Target == null && b.Target != null)
                return false;
            if (a.Target != null && b.Target == null)
                return false;
            if (a.Target != null && b.Target != null && a.Target.Id != b.Target.Id)
                return false;

            return true;
        }

        public static bool operator !=(DamageMarker a, DamageMarker b)
        {
            return !(a == b);
        }

        #endregion
    }
}
