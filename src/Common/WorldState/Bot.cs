/*
 * A marker component with no fields, so only its presence on an entity matters. Copy, == and
 * DifferForPack all depend on presence alone.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class Bot : IComponent
    {

        public void Reset()
        {
        }

        /// <summary>
        /// With no fields, two present markers never differ.
        /// </summary>
        public static bool DifferForPack(Bot c1, Bot c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is Bot && (Bot)obj == this;
        }

        /// <summary>
        /// Adds or removes the marker so the target matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // When presence already matches, nothing is added or deleted, and the target keeps its
            // existing instance.
            if (to[id].Bot == null && from[id].Bot != null)
                to[id].AddBot();
            else if (to[id].Bot != null && from[id].Bot == null)
                to[id].DelBot();
    }

        /// <summary>
        /// Any two non-null markers are equal.
        /// </summary>
        public static bool operator ==(Bot a, Bot b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            return true;
        }

        public static bool operator !=(Bot a, Bot b)
        {
            return !(a == b);
        }
    }
}
