/*
 * Links an item instance id, an owning Entity and a WeaponSlot in one component, with reset, copy
 * and comparison helpers. Owner refers to another entity, so the helpers handle it by its Id: the
 * comparisons match owners by Id, and Copy looks the owner up again in the destination TableSet
 * instead of carrying the source reference across.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Владелец и слот предмета
    public sealed class Weapon : IComponent
    {
        public uint ItemInstanceId;

        public Entity Owner;

        public WeaponSlot Slot;

        public Weapon()
        {
        }

        public void Reset()
        {
            ItemInstanceId = 0;
            Owner = null;
            Slot = WeaponSlot.Default;
        }

        public static bool DifferForPack(Weapon c1, Weapon c2)
        {
            if (c1.ItemInstanceId != c2.ItemInstanceId)
                return true;
            // same and same2 record whether each owner is null. A mismatch means one side has an
            // owner and the other does not, and the Ids are compared only when both owners are
            // present.
            var same = c1.Owner == null;
            var same2 = c2.Owner == null;
            if (same != same2)
                return true;
            if (!same && c1.Owner.Id != c2.Owner.Id)
                return true;
            if (c1.Slot != c2.Slot)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is Weapon && (Weapon) obj == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fc = from[id].Weapon;
            if (fc == null)
            {
                to[id].DelWeapon();
                return;
            }

            var tc = to[id].Weapon;
            if (tc == null)
                tc = to[id].AddWeapon();
            tc.ItemInstanceId = fc.ItemInstanceId;
            // Resolving the owner through to keeps the copied weapon pointing at the entity with
            // the same Id in the destination set; a null owner stays null.
            tc.Owner = fc.Owner == null ? null : to[fc.Owner.Id];
            tc.Slot = fc.Slot;
        }

        public static bool operator ==(Weapon a, Weapon b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;
            if (a.ItemInstanceId != b.ItemInstanceId)
                return false;
            if (a.Owner == null && b.Owner != null)
                return false;
            if (a.Owner != null && b.Owner == null)
                return false;
            if (a.Owner != null && b.Owner != null && a.Owner.Id != b.Owner.Id)
                return false;
            if (a.Slot != b.Slot)
                return false;

            return true;
        }

        public static bool operator !=(Weapon a, Weapon b)
        {
            return !(a == b);
        }
    }
}
