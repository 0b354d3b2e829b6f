/*
 * Holds a picked-up flag and a stats id for one entity. Copy mirrors presence and both fields from
 * one TableSet into another. Both == and DifferForPack compare both fields exactly, so for
 * non-null instances they agree: a pair differs exactly when it is unequal.
 */
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class AmmoPowerUp : IComponent
    {
        public bool PickedUpAmmo;
        public uint StatsId;

        public void Reset()
        {
            PickedUpAmmo = false;
            StatsId = 0;
        }

        /// <summary>
        /// Both arguments must be non-null. It checks PickedUpAmmo and then StatsId, and returns
        /// true at the first mismatch.
        /// </summary>
        public static bool DifferForPack(AmmoPowerUp c1, AmmoPowerUp c2)
        {
            if (c1.PickedUpAmmo != c2.PickedUpAmmo) return true;
            if (c1.StatsId != c2.StatsId) return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is AmmoPowerUp && (AmmoPowerUp)obj == this;
        }

        /// <summary>
        /// When the source lacks the component, the target's row is deleted and the method returns.
        /// Otherwise the target's row is reused if present, or added, and then both fields are
        /// overwritten.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cf = from[id].AmmoPowerUp;
            if (cf == null)
            {
                to[id].DelAmmoPowerUp();
                return;
            }
            var ct = to[id].AmmoPowerUp;
            if (ct == null) ct = to[id].AddAmmoPowerUp();
            ct.PickedUpAmmo = cf.PickedUpAmmo;
            ct.StatsId = cf.StatsId;
        }

        /// <summary>
        /// Both null is equal and one null is unequal. Otherwise both fields must match.
        /// </summary>
        public static bool operator ==(AmmoPowerUp a, AmmoPowerUp b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            if (a.PickedUpAmmo != b.PickedUpAmmo)
                return false;
            if (a.StatsId != b.StatsId)
                return false;
            return true;
        }

        public static bool operator !=(AmmoPowerUp a, AmmoPowerUp b)
        {
            return !(a == b);
        }
    }
}
