/*
 * Flags an entity through the marker's presence alone, with no data fields. Copy mirrors that
 * presence from the source TableSet to the destination at the same id. The comparison members
 * never look past null-ness, since there is nothing else to compare.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class DestroyCharacter : IComponent
    {
        #region Pool

        ///<remarks> Для использования в ReactiveSystem </remarks>
        public void Reset()
        {
        }

        /// <summary>
        /// Returns false for every pair, because an instance holds no values that could change.
        /// </summary>
        public static bool DifferForPack(DestroyCharacter c1, DestroyCharacter c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is DestroyCharacter && ((DestroyCharacter) obj) == this;
        }

        /// <summary>
        /// Adds or removes the marker so the target matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // Adds the marker only when the source has it and the target does not, and deletes it
            // only in the reverse case. Matching states leave the target untouched.
            if (to[id].DestroyCharacter == null && from[id].DestroyCharacter != null)
                to[id].AddDestroyCharacter();
            else if (to[id].DestroyCharacter != null && from[id].DestroyCharacter == null)
                to[id].DelDestroyCharacter();
        }

        /// <summary>
        /// Equality reduces to both sides being null or both being non-null.
        /// </summary>
        public static bool operator ==(DestroyCharacter a, DestroyCharacter b)
        {
            if ((object) a == null && (object) b == null)
                return true;
            if ((object) a == null && (object) b != null)
                return false;
            if ((object) a != null && (object) b == null)
                return false;

            return true;
        }

        public static bool operator !=(DestroyCharacter a, DestroyCharacter b)
        {
            return !(a == b);
        }

        #endregion
    }
}
