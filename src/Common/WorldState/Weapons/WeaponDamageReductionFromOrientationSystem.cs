/*
 * Sets the orientation part of a shot's damage reduction. For each shot-target pair whose weapon
 * has the precision bonus enabled, the target gets PrecisionBonusDmgModifier when it lies inside a
 * cone around the shooter's aim, and 1 otherwise. The cone is built from two edge points ahead of
 * the shooter and tested with signed distances to the lines through them, widened by the character
 * collider radius.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using System;
using Volatile;

namespace Aftermath.Common.WorldState.Weapons
{
    public sealed class WeaponDamageReductionFromOrientationSystem : ExecutableSystem
    {
        public WeaponDamageReductionFromOrientationSystem()
        {
        }

        public override void Execute(GameState gs)
        {
            var characterConfig = gs.RuleBook.CharacterConfig[1];
            foreach (var pair in gs.WorldState.ShotTarget)
            {
                var shotTargetId = pair.Key;
                var shotTarget = pair.Value;

                var shot = shotTarget.ShotEntity;
                var shotId = (uint)shot.Id;
                // The shot entity's id indexes both WeaponStats and Weapon.
                var weaponStats = gs.WorldState.WeaponStats[shotId];

                // Pairs without the bonus are skipped, and their FromOrientation value is left
                // unchanged.
                if (!weaponStats.PrecisionBonusEnabled)
                    continue;

                var weapon = gs.WorldState.Weapon[shotId];
                var source = weapon.Owner;

                var target = shotTarget.TargetEntity;

                var weaponDamageReduction = gs.WorldState.WeaponDamageReduction[shotTargetId];

                UpdateDamage(source.Transform, target.Transform, weaponStats, characterConfig.ColliderRadius, weaponDamageReduction);
            }
        }

        private static void UpdateDamage(Transform source, Transform target, WeaponStats weaponStats, float characterRadius, WeaponDamageReduction weaponDamageReduction)
        {
            var fromOrientation = ComputeDamage(source, target, weaponStats, characterRadius);
            weaponDamageReduction.FromOrientation = fromOrientation;
        }

        private static float ComputeDamage(Transform source, Transform target, WeaponStats weaponStats, float characterRadius)
        {
            var shotDistance = weaponStats.ShotDistance;
            // Multiplying degrees by PI/360 converts to radians and halves in one step: a 30
            // degree cone gives 0.2618 radians, which is 15 degrees per side.
            var precisionBonusConeAngle = weaponStats.PrecisionBonusConeAngle * Math.PI / 360;

            var sourcePosition = source.Position;
            var targetPosition = target.Position;

            var direction = Vector2Ext.GetDirection(source.Angle);
            var lftDirection = Vector2Ext.GetLftDirection(source.Angle);
            var rhtDirection = Vector2Ext.GetRhtDirection(source.Angle);
            // Edge points at shotDistance ahead, offset sideways by shotDistance*tan(angle/2).
            // The angle is already halved above, so it is used as is, putting the edges at half
            // the configured angle either side of the aim line.
            var lp = sourcePosition + direction * shotDistance + lftDirection * shotDistance * (float)Math.Tan(precisionBonusConeAngle);
            var rp = sourcePosition + direction * shotDistance + rhtDirection * shotDistance * (float)Math.Tan(precisionBonusConeAngle);

            // Each edge is treated as an infinite line from the shooter through the edge point, so
            // the test bounds direction only, not range.
            var dl = GetDistance(sourcePosition, lp, targetPosition);
            var dr = GetDistance(sourcePosition, rp, targetPosition);
            
            // Signed distances have opposite signs on the two sides of a line. The target passes
            // when dl is at least minus the radius and dr is at most the radius, so a collider
            // that overlaps an edge still counts.
            return dl >= -characterRadius && dr <= characterRadius ? weaponStats.PrecisionBonusDmgModifier : 1;
        }

        private static float GetDistance(Vector2 p0, Vector2 p1, Vector2 c)
        {
            var vector2 = p1 - p0;
            var distance = vector2.magnitude;

            // Cross product of the line direction with the point plus the line's offset term,
            // divided by the line length, gives the signed perpendicular distance from c to the
            // line through p0 and p1. Example: p0 (0,0), p1 (0,1) and c (2,0) give (1*2 - 0 + 0 -
            // 0)/1 = 2.
            return (vector2.y * c.x - vector2.x * c.y + p1.x * p0.y - p1.y * p0.x) / distance;
        }
    }
}
