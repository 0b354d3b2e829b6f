/*
 * Marker component with no fields, so only its presence on an entity carries meaning. Reset is
 * empty, DifferForPack always returns false, and == checks only whether each side is null.
 */
namespace Aftermath.Common.WorldState
{
    public sealed class MatchResult : ECS.IComponent
    {
        #region Components



        #endregion

        public void Reset()
        {

        }

        public static bool DifferForPack(MatchResult c1, MatchResult c2)
        {
            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override bool Equals(object obj)
            => obj is MatchResult && (MatchResult)obj == this;

        /// <summary>
        /// Adds or removes the marker so the target matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // Nothing happens when source and target already agree, so an existing marker instance
            // survives the copy.
            if (to[id].MatchResult == null && from[id].MatchResult != null) { to[id].AddMatchResult(); }
            else if (to[id].MatchResult != null && from[id].MatchResult == null) { to[id].DelMatchResult(); }
        }

        public static bool operator ==(MatchResult a, MatchResult b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return true; }

            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) { return false; }

            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) { return false; }

            return true;
        }

        public static bool operator !=(MatchResult a, MatchResult b) => !(a == b);
    }
}
