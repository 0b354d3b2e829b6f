/*
 * Marker component with no data, where its presence on an entity is the only information. Reset
 * does nothing, DifferForPack always returns false, and == only checks whether each side is null,
 * so any two present instances are equal. Copy makes presence on the target match the source.
 */
namespace Aftermath.Common.WorldState
{
    public sealed class Healable : ECS.IComponent
    {
        #region Components



        #endregion

        public void Reset()
        {

        }

        public static bool DifferForPack(Healable c1, Healable c2)
        {
            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is Healable && (Healable)obj == this;

        /// <summary>
        /// Adds or removes the marker so the target matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // Acts only when presence differs; if both sides have the marker, or both lack it,
            // nothing changes and any existing instance is kept.
            if (to[id].Healable == null && from[id].Healable != null) { to[id].AddHealable(); }
            else if (to[id].Healable != null && from[id].Healable == null) { to[id].DelHealable(); }
        }

        public static bool operator ==(Healable a, Healable b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            return true;
        }

        public static bool operator !=(Healable a, Healable b) => !(a == b);
    }
}
