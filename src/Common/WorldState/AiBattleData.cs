/*
 * Stores per-entity AI battle state: a config entity id, timers, target ids, a throwing flag and
 * two float values. Copy mirrors all of it from one TableSet to another for one id. The ==
 * operator compares the floats with a tolerance, while DifferForPack compares every field exactly.
 * Targets are held as raw uint ids rather than Entity references, so Copy transfers them unchanged
 * without rebinding them to the target set.
 */
using System;
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Score;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class AiBattleData : IComponent
    {
        public float AimMagnitudeCompressed;
        public uint ConfigEntityId;
        public int DoNothingUntil;
        public uint HuntTarget;
        public uint IgnoredTarget;
        public int IgnoredTargetUntil;
        public bool IsThrowingNow;
        public int LastTimeFoundPath;
        public float ReachAngleToTarget;
        public uint ShootingTarget;
        public int ThrowingTime;

        public void Reset()
        {
            AimMagnitudeCompressed = 0;
            ConfigEntityId = 0;
            DoNothingUntil = 0;
            HuntTarget = 0;
            IgnoredTarget = 0;
            IgnoredTargetUntil = 0;
            IsThrowingNow = false;
            LastTimeFoundPath = 0;
            ReachAngleToTarget = 0;
            ShootingTarget = 0;
            ThrowingTime = 0;
        }

        /// <summary>
        /// Compares all eleven fields exactly, and both arguments must be non-null. Floats use
        /// plain !=, so a change in ReachAngleToTarget from 1.000 to 1.005 counts as a difference
        /// here, even though == treats those two values as equal.
        /// </summary>
        public static bool DifferForPack(AiBattleData c1, AiBattleData c2)
        {
            if (c1.AimMagnitudeCompressed != c2.AimMagnitudeCompressed) return true;
            if (c1.ConfigEntityId != c2.ConfigEntityId) return true;
            if (c1.DoNothingUntil != c2.DoNothingUntil) return true;
            if (c1.HuntTarget != c2.HuntTarget) return true;
            if (c1.IgnoredTarget != c2.IgnoredTarget) return true;
            if (c1.IgnoredTargetUntil != c2.IgnoredTargetUntil) return true;
            if (c1.IsThrowingNow != c2.IsThrowingNow) return true;
            if (c1.LastTimeFoundPath != c2.LastTimeFoundPath) return true;
            if (c1.ReachAngleToTarget != c2.ReachAngleToTarget) return true;
            if (c1.ShootingTarget != c2.ShootingTarget) return true;
            if (c1.ThrowingTime != c2.ThrowingTime) return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Equals delegates to the overloaded ==, so it inherits the float tolerance. A null
            // obj, or one of another type, gives false.
            return obj is AiBattleData && (AiBattleData)obj == this;
        }

        /// <summary>
        /// Deletes the target row when the source lacks one. Otherwise it reuses or adds the target
        /// row and overwrites all eleven fields with the source values, id fields included,
        /// unchanged.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cf = from[id].AiBattleData;
            if (cf == null)
            {
                to[id].DelAiBattleData();
                return;
            }
            var ct = to[id].AiBattleData;
            if (ct == null) ct = to[id].AddAiBattleData();
            ct.AimMagnitudeCompressed = cf.AimMagnitudeCompressed;
            ct.ConfigEntityId = cf.ConfigEntityId;
            ct.DoNothingUntil = cf.DoNothingUntil;
            ct.HuntTarget = cf.HuntTarget;
            ct.IgnoredTarget = cf.IgnoredTarget;
            ct.IgnoredTargetUntil = cf.IgnoredTargetUntil;
            ct.IsThrowingNow = cf.IsThrowingNow;
            ct.LastTimeFoundPath = cf.LastTimeFoundPath;
            ct.ReachAngleToTarget = cf.ReachAngleToTarget;
            ct.ShootingTarget = cf.ShootingTarget;
            ct.ThrowingTime = cf.ThrowingTime;
        }

        /// <summary>
        /// Null on both sides is equal and null on one side is unequal. After that, fields are
        /// checked in declaration order and the first mismatch returns false.
        /// </summary>
        public static bool operator ==(AiBattleData a, AiBattleData b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null && (object)b != null) return false;
            if ((object)a != null && (object)b == null) return false;
            // Floats count as equal within 0.01. For example, 0.50 and 0.505 differ by 0.005 and
            // are equal, while 0.50 and 0.52 differ by 0.02 and are not. The tolerance is not
            // transitive, so values in a chain can be equal pair by pair yet unequal from end to
            // end.
            if (System.Math.Abs(a.AimMagnitudeCompressed - b.AimMagnitudeCompressed) > 0.01f)
                return false;
            if (a.ConfigEntityId != b.ConfigEntityId)
                return false;
            if (a.DoNothingUntil != b.DoNothingUntil)
                return false;
            if (a.HuntTarget != b.HuntTarget)
                return false;
            if (a.IgnoredTarget != b.IgnoredTarget)
                return false;
            if (a.IgnoredTargetUntil != b.IgnoredTargetUntil)
                return false;
            if (a.IsThrowingNow != b.IsThrowingNow)
                return false;
            if (a.LastTimeFoundPath != b.LastTimeFoundPath)
                return false;
            if (System.Math.Abs(a.ReachAngleToTarget - b.ReachAngleToTarget) > 0.01f)
                return false;
            if (a.ShootingTarget != b.ShootingTarget)
                return false;
            if (a.ThrowingTime != b.ThrowingTime)
                return false;
            return true;
        }

        public static bool operator !=(AiBattleData a, AiBattleData b)
        {
            return !(a == b);
        }
    }
}
