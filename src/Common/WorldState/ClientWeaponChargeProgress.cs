/*
 * Wraps a single Progress value as an entity component. Copy carries the value from one TableSet
 * to another, but DifferForPack and == ignore it, so comparisons see only whether the component
 * exists.
 */
using Aftermath.Common.ECS;
using System;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class ClientWeaponChargeProgress : IComponent
    {
        public float Progress; // процент

        #region Pool

        ///<remarks> Для использования в ReactiveSystem </remarks>
        public void Reset()
        {
            Progress = 0;
        }

        /// <summary>
        /// Returns false for any pair, so a change in Progress alone is never reported by this
        /// method.
        /// </summary>
        public static bool DifferForPack(ClientWeaponChargeProgress c1, ClientWeaponChargeProgress c2)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is ClientWeaponChargeProgress && ((ClientWeaponChargeProgress) obj) == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // A missing source component deletes the target's. Otherwise the target instance is
            // reused or added, then Progress is assigned.
            var cFrom = from[id].ClientWeaponChargeProgress;
            if (cFrom == null)
            {
                to[id].DelClientWeaponChargeProgress();
                return;
            }

            var cTo = to[id].ClientWeaponChargeProgress;
            if (cTo == null)
                cTo = to[id].AddClientWeaponChargeProgress();

            cTo.Progress = cFrom.Progress;
        }

        /// <summary>
        /// Non-null instances compare equal even when their Progress differs, for example 0.2 and
        /// 0.9.
        /// </summary>
        public static bool operator ==(ClientWeaponChargeProgress a, ClientWeaponChargeProgress b)
        {
            if ((object) a == null && (object) b == null)
                return true;
            if ((object) a == null && (object) b != null)
                return false;
            if ((object) a != null && (object) b == null)
                return false;

            return true;
        }

        public static bool operator !=(ClientWeaponChargeProgress a, ClientWeaponChargeProgress b)
        {
            return !(a == b);
        }

        #endregion
    }
}
