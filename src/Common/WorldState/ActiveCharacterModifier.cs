/*
 * Holds a modifier id and the entity it applies to, and gives the component value comparison, a
 * change test and a copy between table sets. Copy mirrors both presence and field values from one
 * TableSet into another for the same id. Both == and DifferForPack treat two Subject references as
 * equal when their Ids match, even if they are different objects.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class ActiveCharacterModifier : IComponent
    {
        public uint ModifierId;
        public Entity Subject;

        public void Reset()
        {
            ModifierId = 0;
            Subject = null;
        }

        /// <summary>
        /// Returns true as soon as a field differs. Both arguments must be non-null, because their
        /// fields are read directly. A null Subject differs from a non-null one, and two non-null
        /// subjects differ only when their Ids differ.
        /// </summary>
        public static bool DifferForPack(ActiveCharacterModifier c1, ActiveCharacterModifier c2)
        {
            if (c1.ModifierId != c2.ModifierId) return true;
            {
                bool n1 = c1.Subject == null, n2 = c2.Subject == null;
                if (n1 != n2) return true;
                if (!n1 && c1.Subject.Id != c2.Subject.Id) return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is ActiveCharacterModifier && (ActiveCharacterModifier)obj == this;
        }

        /// <summary>
        /// Deletes the target row when the source has none. Otherwise it reuses or adds the target
        /// row and rebinds Subject to the entity with the same Id in the target set, so the copy
        /// never keeps a reference into the source set.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cf = from[id].ActiveCharacterModifier;
            if (cf == null)
            {
                to[id].DelActiveCharacterModifier();
                return;
            }
            var ct = to[id].ActiveCharacterModifier;
            if (ct == null) ct = to[id].AddActiveCharacterModifier();
            ct.ModifierId = cf.ModifierId;
            ct.Subject = cf.Subject == null ? null : to[cf.Subject.Id];
        }

        public static bool operator ==(ActiveCharacterModifier a, ActiveCharacterModifier b)
        {
            // The (object) casts compare references without re-entering this operator. Past these
            // three checks, both sides are known to be non-null.
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            if (a.ModifierId != b.ModifierId)
                return false;
            if (a.Subject == null && b.Subject != null) return false;
            if (a.Subject != null && b.Subject == null) return false;
            if (a.Subject != null && b.Subject != null && a.Subject.Id != b.Subject.Id) return false;
            return true;
        }

        public static bool operator !=(ActiveCharacterModifier a, ActiveCharacterModifier b)
        {
            return !(a == b);
        }
    }
}
