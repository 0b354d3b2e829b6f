/*
 * A marker component with no fields, so the only state it carries is whether an entity's record
 * holds one. Copy mirrors that presence from one TableSet into another. The equality operators
 * only tell null apart from non-null, so any two instances count as equal.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Кастомизация оружия
    public sealed class WeaponCustomisation : IComponent
    {
        public WeaponCustomisation()
        {
        }

        /// <summary>
        /// This is empty because the class has no fields to clear.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// This always returns false because, with no fields, two instances never differ in
        /// content.
        /// </summary>
        public static bool DifferForPack(WeaponCustomisation c1, WeaponCustomisation c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is WeaponCustomisation && (WeaponCustomisation) obj == this;
        }

        /// <summary>
        /// Makes the presence of this component in to match from for entity id. It adds the
        /// component when only from has it and deletes it when only to has it. When both or neither
        /// have it, nothing changes.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            if (to[id].WeaponCustomisation == null &&
                from[id].WeaponCustomisation != null)
                to[id].AddWeaponCustomisation();
            else if (to[id].WeaponCustomisation != null &&
                from[id].WeaponCustomisation == null)
                to[id].DelWeaponCustomisation();
        }

        /// <summary>
        /// Any two non-null instances are equal. Only a null on exactly one side gives false.
        /// </summary>
        public static bool operator ==(WeaponCustomisation a, WeaponCustomisation b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            return true;
        }

        public static bool operator !=(WeaponCustomisation a, WeaponCustomisation b)
        {
            return !(a == b);
        }
    }
}
