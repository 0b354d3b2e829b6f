/*
 * Marks an entity in a TableSet by presence alone, since the component holds no data. Copy mirrors
 * that presence from one TableSet to another, and the equality operators only tell a present
 * component from an absent one.
 */
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.WorldState
{
    //Запрос на бросок гранаты
    public sealed class ThrowingGrenadeRequest : IComponent
    {
        public ThrowingGrenadeRequest()
        {
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Always false, because the component has no field whose value could differ.
        /// </summary>
        public static bool DifferForPack(ThrowingGrenadeRequest c1, ThrowingGrenadeRequest c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is ThrowingGrenadeRequest && (ThrowingGrenadeRequest) obj == this;
        }

        /// <summary>
        /// If both tables agree for entity id, nothing changes; otherwise the target gains or loses
        /// the component to match the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            if (to[id].ThrowingGrenadeRequest == null &&
                from[id].ThrowingGrenadeRequest != null)
                to[id].AddThrowingGrenadeRequest();
            else if (to[id].ThrowingGrenadeRequest != null &&
                from[id].ThrowingGrenadeRequest == null)
                to[id].DelThrowingGrenadeRequest();
        }

        /// <summary>
        /// Null equals only null, and any two non-null instances are equal.
        /// </summary>
        public static bool operator ==(ThrowingGrenadeRequest a, ThrowingGrenadeRequest b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) && !ReferenceEquals(b, null))
                return false;
            if (!ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            return true;
        }

        public static bool operator !=(ThrowingGrenadeRequest a, ThrowingGrenadeRequest b)
        {
            return !(a == b);
        }
    }
}
