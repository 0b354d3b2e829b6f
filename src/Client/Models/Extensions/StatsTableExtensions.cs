/*
 * Lists the perks whose enabling stat is nonzero in a StatsTable.
 */
using System.Collections.Generic;
using System.Linq;

namespace Aftermath.Client.Models.Extensions
{
    public static class StatsTableExtensions
	{
		/// <summary>
		/// Every key here also appears in StatsTable.AtomicStats, so tables built by GetStats
		/// contain them; a table missing one makes the indexer throw.
		/// </summary>
		private static readonly Dictionary<string, PerkId> StatsIds
			= new Dictionary<string, PerkId>()
		{
			{ "BurningEffectEnabled", PerkId.Burning },
			{ "ChargeEnabled", PerkId.Charging },
			{ "DistanceInfluenceEnabled", PerkId.Shrapnel },
			{ "PowershotEnabled", PerkId.Powershot },
			{ "PrecisionBonusEnabled", PerkId.PreciseAiming },
			{ "SlowEffectEnabled", PerkId.Slowing },
		};

        public static List<PerkId> GetPerks(this StatsTable stats)
		{
			return StatsIds.Where(
				i => stats.Stats[i.Key] != 0)
				.Select(i => i.Value)
				.ToList();
		}
    }
}
