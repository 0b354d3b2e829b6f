/*
 * Records a kill as an ECS component: a grenade flag, medium, source and target entities, a time
 * and a weapon instance id. Copy mirrors it across TableSets and remaps each of the three entity
 * references by Id into the destination set. DifferForPack and == compare the same five fields
 * (Grenade, the three entities by Id, and WeaponInstanceId), and neither reads Time. No floats are
 * involved, so the two tests agree for any two non-null components.
 */
namespace Aftermath.Common.WorldState
{
    public sealed class Kill : ECS.IComponent
    {
        #region Components

        public bool Grenade;
        public Entity Medium;
        public Entity Source;
        public Entity Target;
        public int Time;
        public uint WeaponInstanceId;

        #endregion

        public void Reset()
        {
            Grenade = false;
            Medium = null;
            Source = null;
            Target = null;
            Time = 0;
            WeaponInstanceId = 0;
        }

        /// <summary>
        /// Each entity field is checked in two steps. Differing null-ness means a change; then the
        /// Ids are compared only if the first side is set, which at that point means both are set.
        /// Example: Medium null against a Medium with Id 7 returns true at the first step.
        /// </summary>
        public static bool DifferForPack(Kill c1, Kill c2)
        {
            if (c1.Grenade != c2.Grenade) { return true; }
            bool c1MediumIsNull = c1.Medium == null;
            bool c2MediumIsNull = c2.Medium == null;
            if (c1MediumIsNull != c2MediumIsNull) { return true; }

            if (!c1MediumIsNull && c1.Medium.Id != c2.Medium.Id) { return true; }
            bool c1SourceIsNull = c1.Source == null;
            bool c2SourceIsNull = c2.Source == null;
            if (c1SourceIsNull != c2SourceIsNull) { return true; }

            if (!c1SourceIsNull && c1.Source.Id != c2.Source.Id) { return true; }
            bool c1TargetIsNull = c1.Target == null;
            bool c2TargetIsNull = c2.Target == null;
            if (c1TargetIsNull != c2TargetIsNull) { return true; }

            if (!c1TargetIsNull && c1.Target.Id != c2.Target.Id) { return true; }
            if (c1.WeaponInstanceId != c2.WeaponInstanceId) { return true; }

            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is Kill && (Kill)obj == this;

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            Kill from2 = from[id].Kill;
            if (from2 == null) { to[id].DelKill(); return; }
            Kill to2 = to[id].Kill;
            if (to2 == null) { to2 = to[id].AddKill(); }

            to2.Grenade = from2.Grenade;
            // Each reference resolves to the 'to' set's entity with the same Id, so the copied
            // Kill never points into 'from'; a null reference stays null.
            to2.Medium = from2.Medium == null ? null : to[from2.Medium.Id];
            to2.Source = from2.Source == null ? null : to[from2.Source.Id];
            to2.Target = from2.Target == null ? null : to[from2.Target.Id];
            // Time is copied even though neither comparison reads it.
            to2.Time = from2.Time;
            to2.WeaponInstanceId = from2.WeaponInstanceId;
        }

        /// <summary>
        /// Entities are equal by Id, not by reference, and a null on one side only makes the kills
        /// unequal.
        /// </summary>
        public static bool operator ==(Kill a, Kill b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            if (a.Grenade != b.Grenade) { return false; }

            if (a.Medium == null && b.Medium != null) { return false; }
            if (a.Medium != null && b.Medium == null) { return false; }
            if (a.Medium != null && b.Medium != null && a.Medium.Id != b.Medium.Id) { return false; }

            if (a.Source == null && b.Source != null) { return false; }
            if (a.Source != null && b.Source == null) { return false; }
            if (a.Source != null && b.Source != null && a.Source.Id != b.Source.Id) { return false; }

            if (a.Target == null && b.Target != null) { return false; }
            if (a.Target != null && b.Target == null) { return false; }
            if (a.Target != null && b.Target != null && a.Target.Id != b.Target.Id) { return false; }

            if (a.WeaponInstanceId != b.WeaponInstanceId) { return false; }

            return true;
        }

        public static bool operator !=(Kill a, Kill b) => !(a == b);
    }
}
