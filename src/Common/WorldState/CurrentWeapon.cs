/*
 * Keeps a character's current weapon entity and a trigger state as one component. DifferForPack
 * and == both compare Trigger first and then the weapon by Id, so the two methods agree on every
 * field. Copy assigns Trigger directly and resolves Weapon by Id in the target set.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class CurrentWeapon : IComponent
    {
        public TriggerState Trigger;

        public Entity Weapon; // $id

        #region Pool

        ///<remarks> Для использования в ReactiveSystem </remarks>
        public void Reset()
        {
            Trigger = default(TriggerState);
            Weapon = null;
        }

        public static bool DifferForPack(CurrentWeapon c1, CurrentWeapon c2)
        {
            // Trigger is checked before the weapon, so a trigger change alone reports a difference
            // without the entity being examined.
            if (c1.Trigger != c2.Trigger)
                return true;

            bool isNull1 = c1.Weapon == null;
            bool isNull2 = c2.Weapon == null;
            if (isNull1 != isNull2)
                return true;
            if (!isNull1 && c1.Weapon.Id != c2.Weapon.Id)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is CurrentWeapon && ((CurrentWeapon) obj) == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cFrom = from[id].CurrentWeapon;
            if (cFrom == null)
            {
                to[id].DelCurrentWeapon();
                return;
            }

            var cTo = to[id].CurrentWeapon;
            if (cTo == null)
                cTo = to[id].AddCurrentWeapon();

            cTo.Trigger = cFrom.Trigger;
            // Resolving by Id keeps the reference inside the destination set, and a null source
            // weapon stays null.
            cTo.Weapon = cFrom.Weapon == null ? null : to[cFrom.Weapon.Id];
        }

        public static bool operator ==(CurrentWeapon a, CurrentWeapon b)
        {
            if ((object) a == null && (object) b == null)
                return true;
            if ((object) a == null && (object) b != null)
                return false;
            if ((object) a != null && (object) b == null)
                return false;
            // Trigger and the weapon Id are matched exactly, with no float tolerance, so for any
            // two non-null instances == is the inverse of DifferForPack.
            if (a.Trigger != b.Trigger)
                return false;
            if (a.Weapon == null && b.Weapon != null)
                return false;
            if (a.Weapon != null && b.Weapon == null)
                return false;
            if (a.Weapon != null && b.Weapon != null && a.Weapon.Id != b.Weapon.Id)
                return false;

            return true;
        }

        public static bool operator !=(CurrentWeapon a, CurrentWeapon b)
        {
            return !(a == b);
        }

        #endregion
    }
}
