/*
 * Marker component with no data, where presence alone is the state. Reset is empty, DifferForPack
 * always returns false, and == is true for any two non-null instances.
 */
namespace Aftermath.Common.WorldState
{
    public sealed class Invisible : ECS.IComponent
    {
        #region Components



        #endregion

        public void Reset()
        {

        }

        public static bool DifferForPack(Invisible c1, Invisible c2)
        {
            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is Invisible && (Invisible)obj == this;

        /// <summary>
        /// Adds or removes the marker so the target matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // Adds only when the target is missing the marker and removes only when the source
            // lacks it, so an existing marker is kept rather than recreated.
            if (to[id].Invisible == null && from[id].Invisible != null) { to[id].AddInvisible(); }
            else if (to[id].Invisible != null && from[id].Invisible == null) { to[id].DelInvisible(); }
        }

        public static bool operator ==(Invisible a, Invisible b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            return true;
        }

        public static bool operator !=(Invisible a, Invisible b) => !(a == b);
    }
}
