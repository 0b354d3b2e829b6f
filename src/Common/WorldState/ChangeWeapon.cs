/*
 * Holds a pair of entity references, From and To, as a component on an entity in a TableSet, and
 * supplies the value operations the table code calls on it. Reset clears both references for
 * pooled reuse. DifferForPack and the == operator compare the references by entity Id rather than
 * by object. Copy mirrors the component from one TableSet into another at the same id, and Equals
 * routes through ==, so every value comparison shares one null-aware rule.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class ChangeWeapon : IComponent
    {
        public Entity From; // $id
        public Entity To; // $id

        #region Pool

        ///<remarks> Для использования в ReactiveSystem </remarks>
        public void Reset()
        {
            // Clearing to null matters because a pooled instance is handed out again and would
            // otherwise keep pointing at entities from its earlier use.
            From = null;
            To = null;
        }

        /// <summary>
        /// Returns true on the first field that differs: a null on one side only, or two non-null
        /// entities with different Id values. Two nulls count as equal.
        /// </summary>
        public static bool DifferForPack(ChangeWeapon c1, ChangeWeapon c2)
        {
            bool isNull1 = c1.From == null;
            bool isNull2 = c2.From == null;
            if (isNull1 != isNull2)
                return true;
            if (!isNull1 && c1.From.Id != c2.From.Id)
                return true;
            isNull1 = c1.To == null;
            isNull2 = c2.To == null;
            if (isNull1 != isNull2)
                return true;
            if (!isNull1 && c1.To.Id != c2.To.Id)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is ChangeWeapon && ((ChangeWeapon) obj) == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cFrom = from[id].ChangeWeapon;
            if (cFrom == null)
            {
                to[id].DelChangeWeapon();
                return;
            }

            var cTo = to[id].ChangeWeapon;
            if (cTo == null)
                cTo = to[id].AddChangeWeapon();

            // References are looked up by Id in the target set, so the copy points at that set's
            // entity with the same Id and not at an object owned by the source set; a null stays
            // null.
            cTo.From = cFrom.From == null ? null : to[cFrom.From.Id];
            cTo.To = cFrom.To == null ? null : to[cFrom.To.Id];
        }

        /// <summary>
        /// Casting to object makes the null checks use reference comparison instead of recursing
        /// into this operator.
        /// </summary>
        public static bool operator ==(ChangeWeapon a, ChangeWeapon b)
        {
            if ((object) a == null && (object) b == null)
                return true;
            if ((object) a == null && (object) b != null)
                return false;
            if ((object) a != null && (object) b == null)
                return false;
            if (a.From == null && b.From != null)
                return false;
            if (a.From != null && b.From == null)
                return false;
            if (a.From != null && b.From != null && a.From.Id != b.From.Id)
                return false;
            if (a.To == null && b.To != null)
                return false;
            if (a.To != null && b.To == null)
                return false;
            if (a.To != null && b.To != null && a.To.Id != b.To.Id)
                return false;
            return true;
        }

        public static bool operator !=(ChangeWeapon a, ChangeWeapon b)
        {
            return !(a == b);
        }

        #endregion
    }
}
