/*
 * Supplies perk titles and localized perk descriptions. A title comes straight from the table row.
 * A description is built by fetching the row, computing argument values from a stats table with
 * the perk's function in _args, and passing the row's description key and those values to the
 * localization service.
 */
using Aftermath.Client.Models;
using Aftermath.Client.Services.Localization;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "PerksConfig", menuName = "Configs/Perks Config")]
  public sealed class PerksConfig : Table<PerksInfo, PerkId>
  {
    /// <summary>
    /// Each asset instance builds its own copy of this dictionary. Only the six listed perks have
    /// argument builders.
    /// </summary>
    private readonly Dictionary<PerkId, Func<StatsTable, object[]>> _args =
      new Dictionary<PerkId, Func<StatsTable, object[]>>()
      {
        { PerkId.Burning, GetBurningArgs },
        { PerkId.Charging, GetChargingArgs },
        { PerkId.PreciseAiming, GetPreciseAimingArgs },
        { PerkId.Powershot, GetPowershotArgs },
        { PerkId.Shrapnel, GetShrapnelArgs },
        { PerkId.Slowing, GetSlowingArgs },
      };

    public string GetTitle(PerkId perkId)
    {
      return Fetch(perkId).Title;
    }

    /// <summary>
    /// A perk id missing from _args makes the dictionary indexer throw KeyNotFoundException, after
    /// the row has already been fetched.
    /// </summary>
    public string GetDescription(PerkId perkId, ILocalizationService localizationService, StatsTable statsTable)
    {
      var perksInfo = Fetch(perkId);
      var args = _args[perkId].Invoke(statsTable);
      return localizationService.GetString(perksInfo.Description, args);
    }

    /// <summary>
    /// Only the damage product is floored. For example, 12 damage per second times 0.35 gives 4.2,
    /// which is passed as 4; the duration is passed unchanged. The array order is the order in
    /// which the values reach GetString.
    /// </summary>
    private static object[] GetBurningArgs(StatsTable statsTable)
    {
      var duration = statsTable.Stats["BurningEffectDuration"];
      var multiplier = statsTable.Stats["DamagePerSecond"] * statsTable.Stats["BurningEffectValue"];
      return new object[]
      {
        Math.Floor(multiplier),
        duration,
      };
    }

    private static object[] GetChargingArgs(StatsTable statsTable)
    {
      return new object[]
      {
        statsTable.Stats["ChargeMaxDmgModifier"],
        statsTable.Stats["ChargeIncreasingTime"]
      };
    }

    private static object[] GetPreciseAimingArgs(StatsTable statsTable)
    {
      return new object[]
      {
        statsTable.Stats["PrecisionBonusDmgModifier"]
      };
    }

    private static object[] GetPowershotArgs(StatsTable statsTable)
    {
      return new object[]
      {
        statsTable.Stats["PowershotChargingTime"],
        statsTable.Stats["PowershotMaxDmgModifier"],
      };
    }

    private static object[] GetShrapnelArgs(StatsTable statsTable)
    {
      return new object[]
      {
        statsTable.Stats["Distance0DmgModifier"],
      };
    }

    /// <summary>
    /// The slow value is negated before it is passed, so a stored -0.3 is shown as 0.3.
    /// </summary>
    private static object[] GetSlowingArgs(StatsTable statsTable)
    {
      return new object[]
      {
        -statsTable.Stats["SlowEffectValue"],
        statsTable.Stats["SlowEffectDuration"],
      };
    }
  }

  [Serializable]
  public sealed class PerksInfo : Row<PerkId>
  {
    public string Description;
    public string Title;
  }
}
