/*
 * Sets the distance factor in each shot target's WeaponDamageReduction for weapons with distance
 * influence enabled. Up to three distance and modifier thresholds are read from the weapon stats,
 * and the factor is interpolated between the pair that brackets the shooter-to-target distance. It
 * is held at the end values outside them, and is 1 when no threshold is configured.
 */
using System.Collections.Generic;
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.DamageSystems;

namespace Aftermath.Common.WorldState.Weapons
{
    public sealed class WeaponDamageReductionFromDistanceSystem : ExecutableSystem
    {
        /// <summary>
        /// Reused scratch list with room for three entries. GetTresholds returns this same
        /// instance, so its contents are valid only until the next call.
        /// </summary>
        private readonly List<Threshold> _thresholds = new List<Threshold>(3);

        public override void Execute(GameState gs)
        {
            foreach (var kv in gs.WorldState.ShotTarget)
            {
                uint shotTargetId = kv.Key;
                ShotTarget shotTarget = kv.Value;
                Entity weaponEntity = shotTarget.ShotEntity;
                uint weaponId = weaponEntity.Id;
                var weaponStats = gs.WorldState.WeaponStats[weaponId];
                if (!weaponStats.DistanceInfluenceEnabled)
                    continue;
                Weapon weapon = gs.WorldState.Weapon[weaponId];
                Entity sourceEntity = weapon.Owner;
                Entity targetEntity = shotTarget.TargetEntity;
                var weaponDamageReduction = gs.WorldState.WeaponDamageReduction[shotTargetId];
                UpdateDamage(sourceEntity.Transform, targetEntity.Transform, weaponStats, weaponDamageReduction);
            }
        }

        private void UpdateDamage(Transform source, Transform target,
            WeaponStats weaponStats, WeaponDamageReduction weaponDamageReduction)
        {
            var damage = ComputeDamage(source, target, weaponStats);
            weaponDamageReduction.FromDistance = damage;
        }

        private float ComputeDamage(Transform source, Transform target, WeaponStats weaponStats)
        {
            List<Threshold> thresholds = GetTresholds(weaponStats);
            if (thresholds.Count == 0)
                return 1f; //bypass
            float greatestDistance = (source.Position - target.Position).magnitude;

            int index = -1;
            // Picks the first threshold whose distance is at least the current one. The search
            // relies on threshold distances rising with index.
            for (int i = 0; i < thresholds.Count; i++)
            {
                if (greatestDistance <= thresholds[i].Distance)
                {
                    index = i;
                    break;
                }
            }

            // Here prev.Distance < distance <= current.Distance, so the factor lies between 0 and
            // 1. Example: (10,1.0) and (20,0.5) at distance 15 give a factor of 0.5 and a modifier
            // of 0.75.
            if (index > 0)
            {
                int prevIndex = index - 1;
                Threshold current = thresholds[index];
                Threshold prev = thresholds[prevIndex];
                float greaterDmgMod = current.DmgModifier;
                float lesserDmgMod = prev.DmgModifier;
                float greaterDistance = current.Distance;
                float lesserDistance = prev.Distance;
                float factor = (greatestDistance - lesserDistance) / (greaterDistance - lesserDistance);
                return Lerp(lesserDmgMod, greaterDmgMod, factor);
            }

            // Index 0 means nearer than the first threshold, which uses the first modifier. Index
            // -1 means beyond all of them, which uses the last. With the example thresholds, 5
            // gives 1.0 and 30 gives 0.5.
            return thresholds[index == 0 ? 0 : thresholds.Count - 1].DmgModifier;
        }

        private List<Threshold> GetTresholds(WeaponStats weaponStats)
        {
            _thresholds.Clear();
            float dmgMod = weaponStats.Distance0DmgModifier;
            // Thresholds are read in order, and the first non-positive modifier ends the list. A
            // zero Distance1DmgModifier therefore also drops threshold 2.
            if (dmgMod <= 0f)
                return _thresholds;
            _thresholds.Add(new Threshold
            {
                Distance = weaponStats.Distance0,
                DmgModifier = dmgMod
            });

            dmgMod = weaponStats.Distance1DmgModifier;
            if (dmgMod <= 0f)
                return _thresholds;
            _thresholds.Add(new Threshold
            {
                Distance = weaponStats.Distance1,
                DmgModifier = dmgMod
            });

            dmgMod = weaponStats.Distance2DmgModifier;
            if (dmgMod <= 0f)
                return _thresholds;
            _thresholds.Add(new Threshold
            {
                Distance = weaponStats.Distance2,
                DmgModifier = dmgMod
            });

            return _thresholds;
        }

        private static float Lerp(float a, float b, float factor)
        {
            return (b - a) * factor + a;
        }

        private struct Threshold
        {
            public float Distance;
            public float DmgModifier;
        }
    }
}
