/*
 * Holds a FadeTime as an ECS component. Copy carries FadeTime across TableSets, but DifferForPack
 * always returns false and == checks only null-ness, so FadeTime never makes two instances count
 * as different.
 */
namespace Aftermath.Common.WorldState
{
    public sealed class Invincibility : ECS.IComponent
    {
        #region Components

        public int FadeTime;
        #endregion

        public void Reset()
        {
            FadeTime = 0;
        }

        /// <summary>
        /// Always false: two present components are never reported as changed, whatever their
        /// FadeTime values, for example 0 against 500.
        /// </summary>
        public static bool DifferForPack(Invincibility c1, Invincibility c2)
        {
            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is Invincibility && (Invincibility)obj == this;

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            Invincibility from2 = from[id].Invincibility;
            if (from2 == null) { to[id].DelInvincibility(); return; }
            Invincibility to2 = to[id].Invincibility;
            if (to2 == null) { to2 = to[id].AddInvincibility(); }

            to2.FadeTime = from2.FadeTime;
        }

        public static bool operator ==(Invincibility a, Invincibility b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            return true;
        }

        public static bool operator !=(Invincibility a, Invincibility b) => !(a == b);
    }
}
