/*
 * Shared helpers for view-models that show an item's stats next to a reference item's stats.
 * GetStats builds a name-to-Stat map, taking each new value from the presented item and each old
 * value from the reference item, or from the presented item when there is no reference.
 * UpdateStatProperty rounds both values and writes the value and the delta into properties found
 * by reflection under the names "<name>Value" and "<name>Delta". ComputeStatValueChangeLevel
 * grades a change by the ratio of new to old.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Models;
using Aftermath.ClientConfigs;
using Aftermath.IoC.View;

namespace Aftermath.Client.Presentation.ViewModels
{
   public abstract class InventoryItemStatsViewModel : ViewModel<InventoryItemStatsModel>
   {
      /// <summary>
      /// A missing Value or Delta property is skipped silently; properties that exist must accept a
      /// float. Example: for "Damage" with new 12.345, old 10.0 and 1 decimal place, DamageValue
      /// becomes 12.3 and DamageDelta about 2.3.
      /// </summary>
      protected void UpdateStatProperty(string propertyName, Stat stat, int decimalPlaces)
      {
         var valueName = propertyName + "Value";
         var deltaName = propertyName + "Delta";

         var valueProperty = GetType().GetProperty(valueName);
         var deltaProperty = GetType().GetProperty(deltaName);

         var newValue = (float)Math.Round(stat.NewValue, decimalPlaces);
         var oldValue = (float)Math.Round(stat.OldValue, decimalPlaces);

         var newValueValue = newValue;
         var newValueDelta = newValue - oldValue;

         if (valueProperty != null)
         {
            valueProperty.SetValue(this, newValueValue, null);
            OnPropertyChanged(valueName);
         }

         if (deltaProperty != null)
         {
            deltaProperty.SetValue(this, newValueDelta, null);
            OnPropertyChanged(deltaName);
         }
      }

      protected static bool IsStatVisible(Stat stat)
      {
         // A stat is hidden only when both its new and old values are exactly zero.
         return !(stat.NewValue.Equals(0.0f) && stat.OldValue.Equals(0.0f));
      }

      protected static Dictionary<string, Stat> GetStats(StatsTable presentedItemStats, StatsTable referenceItemStats,
          string[] names)
      {
         return names.ToDictionary(name => name, name => GetStat(name, presentedItemStats, referenceItemStats));
      }

      protected static Stat GetStat(string name, StatsTable presentedItemStats,
          StatsTable referenceItemStats)
      {
         // The indexer throws if the stats table has no entry for the name. Without a reference
         // table, old equals new, so the delta is zero.
         var presentedItemStatValue = presentedItemStats.Stats[name];

         var stat = new Stat
                    {
                        NewValue = presentedItemStatValue, OldValue = presentedItemStatValue
                    };

         if (referenceItemStats != null)
         {
            stat.OldValue = referenceItemStats.Stats[name];
         }

         return stat;
      }

      protected static int GetStatModificationCount(Item item, string name)
      {
         // Counts the rarity stat entries whose Value equals the stat name.
         return item.Stats.RarityStats.Count(s => s.Value == name);
      }

      protected static StatValueChangeLevel ComputeStatValueChangeLevel(float newValue, float oldValue,
          float threshold)
      {
         if (newValue == oldValue)
         {
            return StatValueChangeLevel.NoChanges;
         }

         // A ratio cannot be taken against zero, so any change to or from zero counts as high.
         if (newValue == 0 || oldValue == 0)
         {
            if (newValue > oldValue)
            {
               return StatValueChangeLevel.HighIncrease;
            }

            if (newValue < oldValue)
            {
               return StatValueChangeLevel.HighDecrease;
            }
         }

         // An increase gives new/old and a decrease gives -old/new. With threshold 1.2: 15 vs 10
         // gives 1.5, HighIncrease; 11 vs 10 gives 1.1, LowIncrease; 8 vs 10 gives -1.25,
         // HighDecrease.
         var valueChange = newValue > oldValue ? newValue / oldValue : -oldValue / newValue;

         if (valueChange >= threshold)
         {
            return StatValueChangeLevel.HighIncrease;
         }

         if (valueChange <= -threshold)
         {
            return StatValueChangeLevel.HighDecrease;
         }

         if (valueChange > 0)
         {
            return StatValueChangeLevel.LowIncrease;
         }

         return StatValueChangeLevel.LowDecrease;
      }

      protected struct Stat
      {
         public float NewValue;
         public float OldValue;
      }
   }
}
