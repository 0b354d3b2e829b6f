/*
 * Builds a per-item table of named float stats. Each atomic stat is read from the item, the
 * integer stats are truncated, and four derived stats are computed by WeaponUtils from entries
 * already in the table.
 */
using System.Linq;
using System.Collections.Generic;
using Aftermath.Common.Utils;
using ModestTree;

namespace Aftermath.Client.Models
{
    public sealed class StatsTable
    {
		private static readonly string[] AtomicStats =
		{
			"BurningEffectEnabled",
			"BurningEffectValue",
			"BurningEffectDuration",
			"BurstDelay",
			"BurstSize",
			"ChargeEnabled",
			"ChargeMaxDmgModifier",
			"ChargeIncreasingTime",
			"ClipSize",
			"DistanceInfluenceEnabled",
			"Distance0DmgModifier",
			"MaxHealth",
			"PowershotEnabled",
			"PowershotChargingTime",
			"PowershotMaxDmgModifier",
			"PrecisionBonusEnabled",
			"PrecisionBonusDmgModifier",
			"RegenerationSpeed",
			"RegenerationDelay",
			"ReloadTime",
			"RunSpeed",
			"ShotDamage",
			"ShotDelay",
			"ShotDistance",
			"SlowEffectEnabled",
			"SlowEffectValue",
			"SlowEffectDuration",
			"WalkSpeed"
		};

		/// <summary>
		/// Each name must also appear in AtomicStats or the cast step throws. The int cast
		/// truncates toward zero, so 12.7 becomes 12.
		/// </summary>
		private static readonly string[] IntegerStats =
		{
			"BurstSize",
			"ClipSize"
		};

		public Dictionary<string, float> Stats { get; private set; }

        public static StatsTable GetStats(Item item)
		{
			var table = new StatsTable
			{
                Stats = AtomicStats.ToDictionary(name => name, name => GetStatValue(item, name))
			};

			IntegerStats.ForEach(name => table.Stats[name] = (int)table.Stats[name]);

            // Order matters: FireRate reads FireTime and DamagePerSecond reads FireRate, so these
            // assignments cannot be reordered.
            table.Stats["FireTime"] = WeaponUtils.ComputeFireTime(
				table.Stats["ClipSize"],
				table.Stats["BurstSize"],
				table.Stats["BurstDelay"],
				table.Stats["ShotDelay"],
				table.Stats["ReloadTime"]);

			table.Stats["FireRate"] = WeaponUtils.ComputeFireRate(
				table.Stats["ClipSize"],
				table.Stats["FireTime"]);

			table.Stats["DamagePerSecond"] = WeaponUtils.ComputeDamagePerSecond(
				table.Stats["ShotDamage"],
				table.Stats["FireRate"]);

			table.Stats["RPM"] = WeaponUtils.ComputeRpm(
				table.Stats["BurstSize"],
				table.Stats["BurstDelay"],
				table.Stats["ShotDelay"]);

			return table;
        }

        private static float GetStatValue(Item item, string name)
		{
			// A stat missing from the item reads as 0, and if an id repeats, the first match wins.
			var stat = item.Stats.Stats_.FirstOrDefault(s => s.Id.Value == name);
			return stat != null ? stat.Value : 0;
        }
    }
}
