/*
 * Describes one damage event as a component: victim, main dealer, the object that delivered it,
 * amounts, type, source position, grenade flag and weapon instance id. Copy transfers it between
 * TableSets and resolves the three entity references by Id in the target set. DifferForPack and ==
 * walk the same fields in the same order. DifferForPack compares DamageProgress and SourcePosition
 * exactly, while == allows 0.01 per value, so near-equal instances can be equal and still be
 * reported as differing.
 */
using System;
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.DamageSystems;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class Damage : IComponent
    {
        public UInt32 AbsorbedByShield; // очки энергии
        public float DamageProgress; // процент
        public DamageType DamageType;

        /// <summary>
        /// Флаг, указывающий, что этот урон нанесен гранатой
        /// </summary>
        public bool Grenade;
        
        public Entity Medium; // $id - действующий объект
        public Entity Source; // $id - основной игрок, наносивший урон
        public Vector2 SourcePosition;
        public UInt32 Total; // HP
        public Entity Victim; // $id player

        /// <summary>
        /// Идентификатор оружия, из которого был нанесен этот урон
        /// </summary>
        public UInt32 WeaponInstanceId;

        #region Pool

        ///<remarks> Для использования в ReactiveSystem </remarks>
        public void Reset()
        {
            AbsorbedByShield = 0;
            DamageProgress = 0;
            // DamageType is set to DamageType.Normal explicitly, which matches the enum's zero
            // value only if Normal is that value.
            DamageType = DamageType.Normal;
            Grenade = false;
            Medium = null;
            Source = null;
            SourcePosition = default(Vector2);
            Total = 0;
            Victim = null;
            WeaponInstanceId = 0;
        }

        /// <summary>
        /// Returns on the first difference found, checking fields in declaration order. An entity
        /// field counts as different when only one side is null or the two Ids differ.
        /// </summary>
        public static bool DifferForPack(Damage c1, Damage c2)
        {
            if (c1.AbsorbedByShield != c2.AbsorbedByShield)
                return true;
            if (c1.DamageProgress != c2.DamageProgress)
                return true;
            if (c1.DamageType != c2.DamageType)
                return true;
            if (c1.Grenade != c2.Grenade)
                return true;
            bool isNull1 = c1.Medium == null;
            bool isNull2 = c2.Medium == null;
            if (isNull1 != isNull2)
                return true;
            if (!isNull1 && c1.Medium.Id != c2.Medium.Id)
                return true;
            isNull1 = c1.Source == null;
            isNull2 = c2.Source == null;
            if (isNull1 != isNull2)
                return true;
            if (!isNull1 && c1.Source.Id != c2.Source.Id)
                return true;
            // Each axis is compared exactly: positions (1.0, 2.0) and (1.005, 2.0) are reported as
            // different here, while == treats them as equal.
            if (c1.SourcePosition.x != c2.SourcePosition.x || c1.SourcePosition.y != c2.SourcePosition.y)
                return true;
            if (c1.Total != c2.Total)
                return true;
            isNull1 = c1.Victim == null;
            isNull2 = c2.Victim == null;
            if (isNull1 != isNull2)
                return true;
            if (!isNull1 && c1.Victim.Id != c2.Victim.Id)
                return true;
            if (c1.WeaponInstanceId != c2.WeaponInstanceId)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is Damage && ((Damage) obj) == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var cFrom = from[id].Damage;
            if (cFrom == null)
            {
                to[id].DelDamage();
                return;
            }

            var cTo = to[id].Damage;
            if (cTo == null)
                cTo = to[id].AddDamage();

            cTo.AbsorbedByShield = cFrom.AbsorbedByShield;
            cTo.DamageProgress = cFrom.DamageProgress;
            cTo.DamageType = cFrom.DamageType;
            cTo.Grenade = cFrom.Grenade;
            // Medium, Source and Victim each map to the destination set's entity with the same Id,
            // and a null stays null.
            cTo.Medium = cFrom.Medium == null ? null : to[cFrom.Medium.Id];
            cTo.Source = cFrom.Source == null ? null : to[cFrom.Source.Id];
            cTo.SourcePosition = cFrom.SourcePosition;
            cTo.Total = cFrom.Total;
            cTo.Victim = cFrom.Victim == null ? null : to[cFrom.Victim.Id];
            cTo.WeaponInstanceId = cFrom.WeaponInstanceId;
        }

        public static bool operator ==(Damage a, Damage b)
        {
            if ((object) a == null && (object) b == null)
                return true;
            if ((object) a == null && (object) b != null)
                return false;
            if ((object) a != null && (object) b == null)
                return false;
            if (a.AbsorbedByShield != b.AbsorbedByShield)
                return false;
            // Progress values within 0.01 are equal, so 0.50 and 0.505 pass this check.
            if (Math.Abs(a.DamageProgress - b.DamageProgress) > 0.01f)
                return false;
            if (a.DamageType != b.DamageType)
                return false;
            if (a.Grenade != b.Grenade)
                return false;
            if (a.Medium == null && b.Medium != null)
                return false;
            if (a.Medium != null && b.Medium == null)
                return false;
            if (a.Medium != null && b.Medium != null && a.Medium.Id != b.Medium.Id)
                return false;
            if (a.Source == null && b.Source != null)
                return false;
            if (a.Source != null && b.Source == null)
                return false;
            if (a.Source != null && b.Source != null && a.Source.Id != b.Source.Id)
                return false;
            // Either axis off by more than 0.01 makes the instances unequal. For example, (0, 0)
            // against (0.02, 0) fails because 0.02 exceeds 0.01.
            if (Math.Abs(a.SourcePosition.x - b.SourcePosition.x) > 0.01f ||
                Math.Abs(a.SourcePosition.y - b.SourcePosition.y) > 0.01f)
                return false;
            if (a.Total != b.Total)
                return false;
            if (a.Victim == null && b.Victim != null)
                return false;
            if (a.Victim != null && b.Victim == null)
                return false;
            if (a.Victim != null && b.Victim != null && a.Victim.Id != b.Victim.Id)
                return false;
            if (a.WeaponInstanceId != b.WeaponInstanceId)
                return false;

            return true;
        }

        public static bool operator !=(Damage a, Damage b)
        {
            return !(a == b);
        }

        #endregion
    }
}
