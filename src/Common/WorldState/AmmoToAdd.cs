/*
 * Holds a single ammo count for an entity. Copy mirrors its presence and value between table sets,
 * and both == and DifferForPack compare the count exactly.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class AmmoToAdd : IComponent
    {
        public int AmmoCount;

        public void Reset()
        {
            AmmoCount = 0;
        }

        /// <summary>
        /// Both arguments must be non-null. The result is true only when the counts differ; for
        /// example, 3 and 3 give false, and 3 and 0 give true.
        /// </summary>
        public static bool DifferForPack(AmmoToAdd c1, AmmoToAdd c2)
        {
            if (c1.AmmoCount != c2.AmmoCount) return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is AmmoToAdd && (AmmoToAdd)obj == this;
        }

        /// <summary>
        /// A missing source row removes the target row. Otherwise the target row is reused or
        /// added, and its AmmoCount is set to the source value.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cf = from[id].AmmoToAdd;
            if (cf == null)
            {
                to[id].DelAmmoToAdd();
                return;
            }
            var ct = to[id].AmmoToAdd;
            if (ct == null) ct = to[id].AddAmmoToAdd();
            ct.AmmoCount = cf.AmmoCount;
        }

        /// <summary>
        /// After the null checks, two instances are equal exactly when their AmmoCount values
        /// match.
        /// </summary>
        public static bool operator ==(AmmoToAdd a, AmmoToAdd b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            if (a.AmmoCount != b.AmmoCount)
                return false;
            return true;
        }

        public static bool operator !=(AmmoToAdd a, AmmoToAdd b)
        {
            return !(a == b);
        }
    }
}
