/*
 * Carries the data for a displayed damage value: creation tick, amount, progress, type, and the
 * source and target entities. DifferForPack and == both compare every field exactly, including
 * DamageProgress, which is an unsigned integer here rather than a float. The two methods therefore
 * agree for any pair of non-null instances. Copy moves the component between TableSets and
 * re-resolves both entity references by Id in the destination set.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.DamageSystems;
using System;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class DamageNumber : IComponent
    {
        public UInt32 CreatedTime; // tick
        public UInt32 Damage; // HP
        /// <summary>
        /// Because this progress is an integer, there is no tolerance as there is for the float
        /// progress on Damage, and a change of one unit counts.
        /// </summary>
        public UInt32 DamageProgress; // процент
        public DamageType DamageType;
        public Entity Source; // $id
        public Entity Target; // $id

        #region Pool

        ///<remarks> Для использования в ReactiveSystem </remarks>
        public void Reset()
        {
            CreatedTime = 0;
            Damage = 0;
            DamageProgress = 0;
            // The type returns to DamageType.Normal, the same value Damage.Reset uses.
            DamageType = DamageType.Normal;
            Source = null;
            Target = null;
        }

        /// <summary>
        /// Scalar fields are checked first. Entity references follow, each counted as different
        /// when only one side is null or the Ids differ.
        /// </summary>
        public static bool DifferForPack(DamageNumber c1, DamageNumber c2)
        {
            if (c1.CreatedTime != c2.CreatedTime)
                return true;
            if (c1.Damage != c2.Damage)
                return true;
            if (c1.DamageProgress != c2.DamageProgress)
                return true;
            if (c1.DamageType != c2.DamageType)
                return true;
            bool isNull1 = c1.Source == null;
            bool isNull2 = c2.Source == null;
            if (isNull1 != isNull2)
                return true;
            if (!isNull1 && c1.Source.Id != c2.Source.Id)
                return true;
            isNull1 = c1.Target == null;
            isNull2 = c2.Target == null;
            if (isNull1 != isNull2)
                return true;
            if (!isNull1 && c1.Target.Id != c2.Target.Id)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is DamageNumber && ((DamageNumber) obj) == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // A missing source component deletes the target's. Otherwise the target instance is
            // reused or added.
            var cFrom = from[id].DamageNumber;
            if (cFrom == null)
            {
                to[id].DelDamageNumber();
                return;
            }

            var cTo = to[id].DamageNumber;
            if (cTo == null)
                cTo = to[id].AddDamageNumber();

            cTo.CreatedTime = cFrom.CreatedTime;
            cTo.Damage = cFrom.Damage;
            cTo.DamageProgress = cFrom.DamageProgress;
            cTo.DamageType = cFrom.DamageType;
            // Source and Target map to the destination set's entities with the same Ids, and a
            // null stays null.
            cTo.Source = cFrom.Source == null ? null : to[cFrom.Source.Id];
            cTo.Target = cFrom.Target == null ? null : to[cFrom.Target.Id];
        }

        public static bool operator ==(DamageNumber a, DamageNumber b)
        {
            if ((object) a == null && (object) b == null)
                return true;
            if ((object) a == null && (object) b != null)
                return false;
            if ((object) a != null && (object) b == null)
                return false;
            // CreatedTime is compared too, so two numbers with the same damage are unequal if
            // created on different ticks, for example 100 HP at tick 10 and at tick 11.
            if (a.CreatedTime != b.CreatedTime)
                return false;
            if (a.Damage != b.Damage)
                return false;
            if (a.DamageProgress != b.DamageProgress)
                return false;
            if (a.DamageType != b.DamageType)
                return false;
            if (a.Source == null && b.Source != null)
                return false;
            if (a.Source != null && b.Source == null)
                return false;
            if (a.Source != null && b.Source != null && a.Source.Id != b.Source.Id)
                return false;
            if (a.Target == null && b.Target != null)
                return false;
            if (a.Target != null && b.Target == null)
                return false;
            if (a.Target != null && b.Target != null && a.Target.Id != b.Target.Id)
                return false;

            return true;
        }

        public static bool operator !=(DamageNumber a, DamageNumber b)
        {
            return !(a == b);
        }

        #endregion
    }
}
