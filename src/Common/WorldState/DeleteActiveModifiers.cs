/*
 * A marker component with no fields: its presence on an entity is the only information it carries.
 * Comparisons therefore look only at null-ness. Copy adds or deletes the marker so that its
 * presence in the target set matches the source, without replacing an instance that is already
 * there.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class DeleteActiveModifiers : IComponent
    {
        #region Pool

        ///<remarks> Для использования в ReactiveSystem </remarks>
        public void Reset()
        {
        }

        /// <summary>
        /// There is no data that could differ, so this always returns false.
        /// </summary>
        public static bool DifferForPack(DeleteActiveModifiers c1, DeleteActiveModifiers c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is DeleteActiveModifiers && ((DeleteActiveModifiers) obj) == this;
        }

        /// <summary>
        /// Adds or removes the marker so the target matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // Four cases: the marker is added when only the source has it, deleted when only the
            // target has it, and left alone when both or neither have it.
            if (to[id].DeleteActiveModifiers == null && from[id].DeleteActiveModifiers != null)
                to[id].AddDeleteActiveModifiers();
            else if (to[id].DeleteActiveModifiers != null && from[id].DeleteActiveModifiers == null)
                to[id].DelDeleteActiveModifiers();
        }

        /// <summary>
        /// Any two non-null markers are equal; only null against non-null is unequal.
        /// </summary>
        public static bool operator ==(DeleteActiveModifiers a, DeleteActiveModifiers b)
        {
            if ((object) a == null && (object) b == null)
                return true;
            if ((object) a == null && (object) b != null)
                return false;
            if ((object) a != null && (object) b == null)
                return false;

            return true;
        }

        public static bool operator !=(DeleteActiveModifiers a, DeleteActiveModifiers b)
        {
            return !(a == b);
        }

        #endregion
    }
}
