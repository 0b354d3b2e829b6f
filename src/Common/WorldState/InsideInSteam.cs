/*
 * Marker component without fields: an entity either has it or not. Reset is empty, DifferForPack
 * always returns false, and == compares only null-ness, so any two present instances are equal.
 */
namespace Aftermath.Common.WorldState
{
    public sealed class InsideInSteam : ECS.IComponent
    {
        #region Components



        #endregion

        public void Reset()
        {

        }

        public static bool DifferForPack(InsideInSteam c1, InsideInSteam c2)
        {
            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is InsideInSteam && (InsideInSteam)obj == this;

        /// <summary>
        /// Adds or removes the marker so the target matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // When both sides already agree, neither branch runs and the existing instance is
            // kept.
            if (to[id].InsideInSteam == null && from[id].InsideInSteam != null) { to[id].AddInsideInSteam(); }
            else if (to[id].InsideInSteam != null && from[id].InsideInSteam == null) { to[id].DelInsideInSteam(); }
        }

        public static bool operator ==(InsideInSteam a, InsideInSteam b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            return true;
        }

        public static bool operator !=(InsideInSteam a, InsideInSteam b) => !(a == b);
    }
}
