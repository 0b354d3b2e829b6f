/*
 * Builds the weapon comparison panel from an inventory stats model that pairs the presented item
 * with an optional reference item. UpdateModel runs the base update, then takes old and new values
 * for the listed stat ids through the inherited GetStats. Power, shot damage and RPM are each
 * classified against a configured threshold into one of four change flags. Clip size, shot
 * distance and reload time become pairs of bar fractions scaled by a maximum from the server's
 * stat ranges, as adjusted by a client custom-range config. Changes are raised in two batches, and
 * the presented item's stats are then passed to a perks view model this instance owns.
 */
using System;
using System.Linq;
using Aftermath.Client.Models;
using Aftermath.Client.Models.Extensions;
using Aftermath.ClientConfigs;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class WeaponStatsViewModel : InventoryItemStatsViewModel
    {
        /// <summary>
        /// Stat ids, as strings, passed to GetStats. Every key read from the result in UpdateModel
        /// appears in this list.
        /// </summary>
        private static readonly string[] Stats =
        {
            StatsConfig.StatId.BurningEffectEnabled.ToString(),
            StatsConfig.StatId.ChargeEnabled.ToString(),
            StatsConfig.StatId.ClipSize.ToString(),
            StatsConfig.StatId.RPM.ToString(),
            StatsConfig.StatId.PowershotEnabled.ToString(),
            StatsConfig.StatId.ReloadTime.ToString(),
            StatsConfig.StatId.ShotDamage.ToString(),
            StatsConfig.StatId.ShotDistance.ToString(),
            StatsConfig.StatId.SlowEffectEnabled.ToString()
        };

        private readonly StatValueChangeLevelConfig _statValueChangeLevelConfig;
        private readonly StatsValuesCustomRangeConfig _statsValuesCustomRangeConfig;
        private readonly ServerConfigModel _serverConfigModel;
        /// <summary>
        /// Created once in the constructor and kept for this instance's lifetime. UpdateModel
        /// refreshes it at the end of each update.
        /// </summary>
        private readonly WeaponPerksViewModel _weaponPerksViewModel;

        public WeaponStatsViewModel(StatValueChangeLevelConfig statValueChangeLevelConfig,
                                    ServerConfigModel serverConfigModel,
                                    WeaponPerksViewModel.Factory weaponPerksViewModelFactory,
                                    StatsValuesCustomRangeConfig statsValuesCustomRangeConfig)
        {
            _statValueChangeLevelConfig = statValueChangeLevelConfig;
            _serverConfigModel = serverConfigModel;
            // Built here rather than per update, so bindings to WeaponPerksViewModel always see
            // the same instance and the property needs no change notification.
            _weaponPerksViewModel = weaponPerksViewModelFactory.Create();
            _statsValuesCustomRangeConfig = statsValuesCustomRangeConfig;
        }

        [Binding]
        public int Power { get; private set; }

        [Binding]
        public bool PowerLowIncrease { get; private set; }

        [Binding]
        public bool PowerLowDecrease { get; private set; }

        [Binding]
        public bool PowerHighIncrease { get; private set; }

        [Binding]
        public bool PowerHighDecrease { get; private set; }

        [Binding]
        public int ShotDamage { get; private set; }

        [Binding]
        public bool ShotDamageLowIncrease { get; private set; }

        [Binding]
        public bool ShotDamageLowDecrease { get; private set; }

        [Binding]
        public bool ShotDamageHighIncrease { get; private set; }

        [Binding]
        public bool ShotDamageHighDecrease { get; private set; }

        [Binding]
        public int Rpm { get; private set; }

        [Binding]
        public bool RpmLowIncrease { get; private set; }

        [Binding]
        public bool RpmLowDecrease { get; private set; }

        [Binding]
        public bool RpmHighIncrease { get; private set; }

        [Binding]
        public bool RpmHighDecrease { get; private set; }

        [Binding]
        public int ClipSize { get; private set; }

        [Binding]
        public float ClipSizeMaxValue { get; private set; }

        [Binding]
        public float ClipSizeMinValue { get; private set; }

        [Binding]
        public bool ClipSizeIncrease { get; private set; }

        [Binding]
        public float ShotDistance { get; private set; }

        [Binding]
        public float ShotDistanceMaxValue { get; private set; }

        [Binding]
        public float ShotDistanceMinValue { get; private set; }

        [Binding]
        public bool ShotDistanceIncrease { get; private set; }

        [Binding]
        public float ReloadTime { get; private set; }

        [Binding]
        public float ReloadTimeMaxValue { get; private set; }

        [Binding]
        public float ReloadTimeMinValue { get; private set; }

        [Binding]
        public bool ReloadTimeIncrease { get; private set; }

        [Binding]
        public WeaponPerksViewModel WeaponPerksViewModel => _weaponPerksViewModel;

        public override void UpdateModel(InventoryItemStatsModel model)
        {
            base.UpdateModel(model);

            var stats = GetStats(Model.PresentedItemStats, Model.ReferenceItemStats, Stats);
            // Both start as the presented item's power. Without a reference item, old and new stay
            // equal and the change level is computed for an unchanged value.
            var powerOld = Model.PresentedItem.Power.Value;
            var powerNew = Model.PresentedItem.Power.Value;

            if (Model.ReferenceItem != null)
                powerOld = Model.ReferenceItem.Power.Value;

            // Argument order is new value, old value, threshold. The single resulting level sets
            // at most one of the four flags below; a level other than these four leaves all four
            // false.
            var powerLevel = ComputeStatValueChangeLevel(powerNew, powerOld, _statValueChangeLevelConfig.PowerThreshold);

            PowerLowIncrease = powerLevel == StatValueChangeLevel.LowIncrease;
            PowerLowDecrease = powerLevel == StatValueChangeLevel.LowDecrease;
            PowerHighIncrease = powerLevel == StatValueChangeLevel.HighIncrease;
            PowerHighDecrease = powerLevel == StatValueChangeLevel.HighDecrease;

            Power = powerNew;

            // The casts truncate toward zero before comparing, so a value of 12.7 counts as 12
            // both on screen and in the change level.
            var shotDamageOld = (int) stats[StatsConfig.StatId.ShotDamage.ToString()].OldValue;
            var shotDamageNew = (int) stats[StatsConfig.StatId.ShotDamage.ToString()].NewValue;
            var shotDamageLevel = ComputeStatValueChangeLevel(shotDamageNew, shotDamageOld, _statValueChangeLevelConfig.ShotDamageThreshold);

            ShotDamageLowIncrease = shotDamageLevel == StatValueChangeLevel.LowIncrease;
            ShotDamageLowDecrease = shotDamageLevel == StatValueChangeLevel.LowDecrease;
            ShotDamageHighIncrease = shotDamageLevel == StatValueChangeLevel.HighIncrease;
            ShotDamageHighDecrease = shotDamageLevel == StatValueChangeLevel.HighDecrease;

            ShotDamage = shotDamageNew;

            // Same pattern as shot damage, using the RPM threshold.
            var rpmOld = (int) stats[StatsConfig.StatId.RPM.ToString()].OldValue;
            var rpmNew = (int) stats[StatsConfig.StatId.RPM.ToString()].NewValue;
            var rpmLevel = ComputeStatValueChangeLevel(rpmNew, rpmOld, _statValueChangeLevelConfig.RpmThreshold);

            RpmLowIncrease = rpmLevel == StatValueChangeLevel.LowIncrease;
            RpmLowDecrease = rpmLevel == StatValueChangeLevel.LowDecrease;
            RpmHighIncrease = rpmLevel == StatValueChangeLevel.HighIncrease;
            RpmHighDecrease = rpmLevel == StatValueChangeLevel.HighDecrease;

            Rpm = rpmNew;

            // First batch: power, shot damage and RPM, each with its four flags.
            OnPropertiesChanged(nameof(PowerLowIncrease),
                                nameof(PowerLowDecrease),
                                nameof(PowerHighIncrease),
                                nameof(PowerHighDecrease),
                                nameof(Power),
                                nameof(ShotDamageLowIncrease),
                                nameof(ShotDamageLowDecrease),
                                nameof(ShotDamageHighIncrease),
                                nameof(ShotDamageHighDecrease),
                                nameof(ShotDamage),
                                nameof(RpmLowIncrease),
                                nameof(RpmLowDecrease),
                                nameof(RpmHighIncrease),
                                nameof(RpmHighDecrease),
                                nameof(Rpm));

            // Clip size has no change-level flags; it is shown as two bar fractions and an
            // increase flag.
            var clipSizeOld = (int) stats[StatsConfig.StatId.ClipSize.ToString()].OldValue;
            var clipSizeNew = (int) stats[StatsConfig.StatId.ClipSize.ToString()].NewValue;

            ClipSize = clipSizeNew;
            // First throws InvalidOperationException if the server ranges have no entry for this
            // stat id.
            var maxClipSize = _serverConfigModel.ClientMetaConfig.StatValueRanges
                                                .First(i => i.Id.Value == StatsConfig.StatId.ClipSize.ToString()).Max;
            // The custom range config receives the stat id and the server maximum, and its result
            // becomes the divisor for both bars.
            maxClipSize = _statsValuesCustomRangeConfig.GetMaxValue(StatsConfig.StatId.ClipSize.ToString(), maxClipSize);

            // The larger and smaller of old and new are each scaled by the same maximum, so the
            // view can draw an overlap between two bars. With no reference item, both fractions
            // are equal.
            ClipSizeMaxValue = Math.Max(clipSizeNew, clipSizeOld) / maxClipSize;
            ClipSizeMinValue = Math.Min(clipSizeNew, clipSizeOld) / maxClipSize;
            // Compares the just-assigned new value with the old one, so it is false when the
            // values are equal or when the clip shrinks.
            ClipSizeIncrease = ClipSize > clipSizeOld;

            // Rounding to one decimal happens before both the bars and the comparison. Example:
            // 12.04 and 12.01 both become 12.0, so ShotDistanceIncrease is false. Math.Round here
            // rounds midpoints to the even digit.
            var shotDistanceOld = (float) Math.Round(stats[StatsConfig.StatId.ShotDistance.ToString()].OldValue, 1);
            var shotDistanceNew = (float) Math.Round(stats[StatsConfig.StatId.ShotDistance.ToString()].NewValue, 1);

            ShotDistance = shotDistanceNew;
            var maxShotDistance = _serverConfigModel.ClientMetaConfig.StatValueRanges
                                                    .First(i => i.Id.Value ==
                                                                StatsConfig.StatId.ShotDistance.ToString()).Max;
            maxShotDistance = _statsValuesCustomRangeConfig.GetMaxValue(StatsConfig.StatId.ShotDistance.ToString(), maxShotDistance);

            // Example: old 12.0, new 15.0 and a maximum of 20 give a max fraction of 0.75 and a
            // min fraction of 0.6.
            ShotDistanceMaxValue = Math.Max(shotDistanceNew, shotDistanceOld) / maxShotDistance;
            ShotDistanceMinValue = Math.Min(shotDistanceNew, shotDistanceOld) / maxShotDistance;
            ShotDistanceIncrease = ShotDistance > shotDistanceOld;

            // Same rounding and scaling as shot distance. ReloadTimeIncrease is true when the new
            // reload time is the larger of the two.
            var reloadTimeOld = (float) Math.Round(stats[StatsConfig.StatId.ReloadTime.ToString()].OldValue, 1);
            var reloadTimeNew = (float) Math.Round(stats[StatsConfig.StatId.ReloadTime.ToString()].NewValue, 1);

            ReloadTime = reloadTimeNew;
            var maxReloadTime = _serverConfigModel.ClientMetaConfig.StatValueRanges
                                                  .First(i => i.Id.Value == StatsConfig.StatId.ReloadTime.ToString())
                                                  .Max;
            maxReloadTime = _statsValuesCustomRangeConfig.GetMaxValue(StatsConfig.StatId.ReloadTime.ToString(), maxReloadTime);

            ReloadTimeMaxValue = Math.Max(reloadTimeNew, reloadTimeOld) / maxReloadTime;
            ReloadTimeMinValue = Math.Min(reloadTimeNew, reloadTimeOld) / maxReloadTime;
            ReloadTimeIncrease = ReloadTime > reloadTimeOld;

            // Second batch: the three bar stats with their fractions and increase flags.
            OnPropertiesChanged(nameof(ClipSize),
                                nameof(ClipSizeMaxValue),
                                nameof(ClipSizeMinValue),
                                nameof(ClipSizeIncrease),
                                nameof(ShotDistance),
                                nameof(ShotDistanceMaxValue),
                                nameof(ShotDistanceMinValue),
                                nameof(ShotDistanceIncrease),
                                nameof(ReloadTime),
                                nameof(ReloadTimeMaxValue),
                                nameof(ReloadTimeMinValue),
                                nameof(ReloadTimeIncrease));

            // Passes the presented item's stats, not the reference item's, so the perks shown
            // belong to the weapon on display. That call also hides any open perk description.
            _weaponPerksViewModel.UpdateModel(Model.PresentedItemStats);
        }

        public sealed class Factory : Factory<WeaponStatsViewModel>
        {
        }
    }
}
