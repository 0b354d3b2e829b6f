/*
 * Holds a modifier id and a Subject entity for one entity id. Copy carries presence and values
 * from one TableSet to another and remaps Subject into the target set. Both == and DifferForPack
 * compare Subject by Id rather than by reference, so a copied instance compares equal to its
 * source.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class ActiveWeaponModifier : IComponent
    {
        public uint ModifierId;
        public Entity Subject;

        public void Reset()
        {
            ModifierId = 0;
            Subject = null;
        }

        /// <summary>
        /// Both arguments must be non-null. The block checks null-ness of Subject first, so Id is
        /// read only when both subjects exist.
        /// </summary>
        public static bool DifferForPack(ActiveWeaponModifier c1, ActiveWeaponModifier c2)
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
            return obj is ActiveWeaponModifier && (ActiveWeaponModifier)obj == this;
        }

        /// <summary>
        /// When the source has no row, the target's row is deleted and nothing else runs. Otherwise
        /// Subject becomes to[Id], so it points to the target set's entity with the same Id.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cf = from[id].ActiveWeaponModifier;
            if (cf == null)
            {
                to[id].DelActiveWeaponModifier();
                return;
            }
            var ct = to[id].ActiveWeaponModifier;
            if (ct == null) ct = to[id].AddActiveWeaponModifier();
            ct.ModifierId = cf.ModifierId;
            ct.Subject = cf.Subject == null ? null : to[cf.Subject.Id];
        }

        /// <summary>
        /// Null on both sides is equal, null on one side is unequal, and after that ModifierId and
        /// Subject Id must both match.
        /// </summary>
        public static bool operator ==(ActiveWeaponModifier a, ActiveWeaponModifier b)
        {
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

        public static bool operator !=(ActiveWeaponModifier a, ActiveWeaponModifier b)
        {
            return !(a == b);
        }
    }
}
