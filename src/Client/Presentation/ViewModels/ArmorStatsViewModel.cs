/*
 * Turns a presented armor item and an optional reference item into bindable power, health,
 * regeneration and run-speed values for comparison. UpdateModel fills everything in a fixed order
 * and raises change notifications in two batches. The two speeds are normalized against a maximum
 * taken from the server stat ranges. That maximum is then passed through the custom range config.
 */
using System;
using System.Linq;

using Aftermath.Client.Models;
using Aftermath.ClientConfigs;

using UnityWeld.Binding;

using Zenject;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class ArmorStatsViewModel : InventoryItemStatsViewModel
    {
        /// <summary>
        /// Zenject factory type, so the container builds instances with their config dependencies.
        /// </summary>
        public sealed class Factory : Factory<ArmorStatsViewModel>
        {}

        /// <summary>
        /// Names passed to GetStats. The results are indexed by these literal strings below, so
        /// both must change together.
        /// </summary>
        private static readonly string[] Stats = {
            "MaxHealth",
            "RegenerationSpeed",
            "RunSpeed"
        };

        private readonly StatValueChangeLevelConfig _statValueChangeLevelConfig;
        private readonly StatsValuesCustomRangeConfig _statsValuesCustomRangeConfig;
        private readonly ServerConfigModel _serverConfigModel;

        public ArmorStatsViewModel(StatValueChangeLevelConfig statValueChangeLevelConfig,
            ServerConfigModel serverConfigModel,
            StatsValuesCustomRangeConfig statsValuesCustomRangeConfig)
        {
            _statValueChangeLevelConfig = statValueChangeLevelConfig;
            _serverConfigModel = serverConfigModel;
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
        public int Health { get; private set; }
        [Binding]
        public bool HealthLowIncrease { get; private set; }
        [Binding]
        public bool HealthLowDecrease { get; private set; }
        [Binding]
        public bool HealthHighIncrease { get; private set; }
        [Binding]
        public bool HealthHighDecrease { get; private set; }

        [Binding]
        public float RegenerationSpeed { get; private set; }
        [Binding]
        public float RegenerationSpeedMaxValue { get; private set; }
        [Binding]
        public float RegenerationSpeedMinValue { get; private set; }
        [Binding]
        public bool RegenerationSpeedIncrease { get; private set; }

        [Binding]
        public float RunSpeed { get; private set; }

        [Binding]
        public float RunSpeedMaxValue { get; private set; }

        [Binding]
        public float RunSpeedMinValue { get; private set; }

        [Binding]
        public bool RunSpeedIncrease { get; private set; }

        /// <summary>
        /// Power compares presented and reference items directly. Health and the speeds come from
        /// the stats dictionary.
        /// </summary>
        public override void UpdateModel(InventoryItemStatsModel model)
        {
            base.UpdateModel(model);

            var stats = GetStats(Model.PresentedItemStats, Model.ReferenceItemStats, Stats);
            var oldPower = Model.PresentedItem.Power.Value;
            // Without a reference item, old and new power are the same value.
            var newPower = Model.PresentedItem.Power.Value;
            if (Model.ReferenceItem != null)
                oldPower = Model.ReferenceItem.Power.Value;
            var powerChangeLevel = ComputeStatValueChangeLevel(newPower, oldPower,
                _statValueChangeLevelConfig.PowerThreshold);
            PowerLowIncrease = powerChangeLevel == StatValueChangeLevel.LowIncrease;
            PowerLowDecrease = powerChangeLevel == StatValueChangeLevel.LowDecrease;
            PowerHighIncrease = powerChangeLevel == StatValueChangeLevel.HighIncrease;
            PowerHighDecrease = powerChangeLevel == StatValueChangeLevel.HighDecrease;

            Power = newPower;

            // The casts truncate, so 149.7 health becomes 149.
            var oldHealth = (int)stats["MaxHealth"].OldValue;
            var newHealth = (int)stats["MaxHealth"].NewValue;
            var healthChangeLevel = ComputeStatValueChangeLevel(newHealth, oldHealth,
                _statValueChangeLevelConfig.HealthThreshold);
            HealthLowIncrease = healthChangeLevel == StatValueChangeLevel.LowIncrease;
            HealthLowDecrease = healthChangeLevel == StatValueChangeLevel.LowDecrease;
            HealthHighIncrease = healthChangeLevel == StatValueChangeLevel.HighIncrease;
            HealthHighDecrease = healthChangeLevel == StatValueChangeLevel.HighDecrease;

            Health = newHealth;

            OnPropertiesChanged(nameof(PowerLowIncrease), nameof(PowerLowDecrease), nameof(PowerHighIncrease),
                nameof(PowerHighDecrease),
                nameof(Power), nameof(HealthLowIncrease), nameof(HealthLowDecrease), nameof(HealthHighIncrease),
                nameof(HealthHighDecrease), nameof(Health));

            // Rounded to one decimal before comparing, so 2.46 and 2.54 both become 2.5 and count
            // as no increase.
            var oldRegenerationSpeed = (float)Math.Round(stats["RegenerationSpeed"].OldValue, 1);
            var newRegenerationSpeed = (float)Math.Round(stats["RegenerationSpeed"].NewValue, 1);

            RegenerationSpeed = newRegenerationSpeed;
            // nameof(RegenerationSpeed) is the range id looked up, so renaming the property
            // changes the id searched. First throws when no range has that id.
            var regenerationSpeedMaxRange = _serverConfigModel.ClientMetaConfig.StatValueRanges
                .First(i => i.Id.Value == nameof(RegenerationSpeed)).Max;
            // The result of GetMaxValue for this stat name, given the server max, becomes the
            // divisor.
            regenerationSpeedMaxRange =
                _statsValuesCustomRangeConfig.GetMaxValue(nameof(RegenerationSpeed), regenerationSpeedMaxRange);
            // Produces 0–1 fractions for the bar. For example, new 3.0, old 2.0 and max 5 give
            // MaxValue 0.6, MinValue 0.4 and Increase true. A max of zero gives infinity or NaN.
            RegenerationSpeedMaxValue = Math.Max(newRegenerationSpeed, oldRegenerationSpeed) /
                                        regenerationSpeedMaxRange;
            RegenerationSpeedMinValue = Math.Min(newRegenerationSpeed, oldRegenerationSpeed) /
                                        regenerationSpeedMaxRange;
            RegenerationSpeedIncrease = newRegenerationSpeed > oldRegenerationSpeed;

            var oldRunSpeed = (float)Math.Round(stats["RunSpeed"].OldValue, 1);
            var newRunSpeed = (float)Math.Round(stats["RunSpeed"].NewValue, 1);

            RunSpeed = newRunSpeed;
            // Same lookup as regeneration. The property name is the range id.
            var runSpeedMaxRange = _serverConfigModel.ClientMetaConfig.StatValueRanges.First(i => i.Id.Value == nameof(RunSpeed)).Max;
            runSpeedMaxRange = _statsValuesCustomRangeConfig.GetMaxValue(nameof(RunSpeed), runSpeedMaxRange);
            RunSpeedMaxValue = Math.Max(newRunSpeed, oldRunSpeed) / runSpeedMaxRange;
            RunSpeedMinValue = Math.Min(newRunSpeed, oldRunSpeed) / runSpeedMaxRange;
            RunSpeedIncrease = newRunSpeed > oldRunSpeed;

            OnPropertiesChanged(nameof(RegenerationSpeed), nameof(RegenerationSpeedMaxValue), nameof(RegenerationSpeedMinValue), nameof(RegenerationSpeedIncrease),
                nameof(RunSpeed), nameof(RunSpeedMaxValue), nameof(RunSpeedMinValue), nameof(RunSpeedIncrease));
        }
    }
}
