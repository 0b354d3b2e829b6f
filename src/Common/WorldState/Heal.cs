/*
 * Records a heal amount with a source and a target entity as an ECS component, with reset, copy
 * across TableSets, and change tests that look only at Target.
 */
namespace Aftermath.Common.WorldState
{
    public sealed class Heal : ECS.IComponent
    {
        #region Components

        public int Hp;
        public Entity Source;
        public Entity Target;

        #endregion

        public void Reset()
        {
            Hp = 0;
            Source = null;
            Target = null;
        }

        /// <summary>
        /// Only Target is examined, compared by entity Id, so changes to Hp or Source never make
        /// two Heal components differ, here or in ==. The null flags are compared first, so
        /// Target.Id is read only when both sides are set.
        /// </summary>
        public static bool DifferForPack(Heal c1, Heal c2)
        {
            bool c1TargetIsNull = c1.Target == null;
            bool c2TargetIsNull = c2.Target == null;
            if (c1TargetIsNull != c2TargetIsNull) { return true; }

            if (!c1TargetIsNull && c1.Target.Id != c2.Target.Id) { return true; }

            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is Heal && (Heal)obj == this;

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            Heal from2 = from[id].Heal;
            if (from2 == null) { to[id].DelHeal(); return; }
            Heal to2 = to[id].Heal;
            if (to2 == null) { to2 = to[id].AddHeal(); }

            to2.Hp = from2.Hp;
            // Entity references are looked up by Id in the destination TableSet, so the copy
            // points at that set's entity with the same id rather than into 'from'; null stays
            // null.
            to2.Source = from2.Source == null ? null : to[from2.Source.Id];
            to2.Target = from2.Target == null ? null : to[from2.Target.Id];
        }

        /// <summary>
        /// Applies the same Target-only rule as DifferForPack: Target null on one side only is
        /// unequal, and both null is equal.
        /// </summary>
        public static bool operator ==(Heal a, Heal b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            if (a.Target == null && b.Target != null) { return false; }
            if (a.Target != null && b.Target == null) { return false; }
            if (a.Target != null && b.Target != null && a.Target.Id != b.Target.Id) { return false; }

            return true;
        }

        public static bool operator !=(Heal a, Heal b) => !(a == b);
    }
}
