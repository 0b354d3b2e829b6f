/*
 * Records the entity a character is aimed at as an entity component, together with a close-combat
 * flag and a tick value. Only Target is compared: DifferForPack and == check that reference by Id.
 * Copy transfers all three fields and re-resolves Target in the destination set.
 */
using Aftermath.Common.ECS;
using System;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class CurrentTarget : IComponent
    {
        public bool CloseCombat; // 0|1

        /// <summary>
        /// FinishTime is a signed tick count that Copy carries over but neither comparison
        /// examines, so a change in it alone is not reported as a difference.
        /// </summary>
        public Int32 FinishTime; // tick
        public Entity Target; // $id

        #region Pool

        ///<remarks> Для использования в ReactiveSystem </remarks>
        public void Reset()
        {
            CloseCombat = false;
            FinishTime = 0;
            Target = null;
        }

        /// <summary>
        /// Follows the same Id rule as == for Target: two nulls are equal, a single null differs,
        /// and otherwise the Ids decide. CloseCombat and FinishTime are ignored.
        /// </summary>
        public static bool DifferForPack(CurrentTarget c1, CurrentTarget c2)
        {
            bool isNull1 = c1.Target == null;
            bool isNull2 = c2.Target == null;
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
            return obj is CurrentTarget && ((CurrentTarget) obj) == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cFrom = from[id].CurrentTarget;
            if (cFrom == null)
            {
                to[id].DelCurrentTarget();
                return;
            }

            var cTo = to[id].CurrentTarget;
            if (cTo == null)
                cTo = to[id].AddCurrentTarget();

            cTo.CloseCombat = cFrom.CloseCombat;
            cTo.FinishTime = cFrom.FinishTime;
            // Looks the target up by Id in the destination set so the reference belongs to that
            // set; a null target stays null.
            cTo.Target = cFrom.Target == null ? null : to[cFrom.Target.Id];
        }

        public static bool operator ==(CurrentTarget a, CurrentTarget b)
        {
            if ((object) a == null && (object) b == null)
                return true;
            if ((object) a == null && (object) b != null)
                return false;
            if ((object) a != null && (object) b == null)
                return false;
            if (a.Target == null && b.Target != null)
                return false;
            if (a.Target != null && b.Target == null)
                return false;
            if (a.Target != null && b.Target != null && a.Target.Id != b.Target.Id)
                return false;

            return true;
        }

        public static bool operator !=(CurrentTarget a, CurrentTarget b)
        {
            return !(a == b);
        }

        #endregion
    }
}
