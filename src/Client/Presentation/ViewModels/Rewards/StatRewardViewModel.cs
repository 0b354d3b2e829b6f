/*
 * Presents a stat reward as a value, a delta, an icon and a name. UpdateModel runs the base update
 * and then, only for a StatRewardModel, takes the icon and name from the level-up stats
 * presentation config by stat id. It takes the value and delta from the model, then raises one
 * batched change for all four properties.
 */
using Aftermath.Client.Models.Rewards;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Rewards
{
    [Binding]
    public sealed class StatRewardViewModel : RewardViewModel
    {
        private readonly LevelUpStatsPresentationConfig _levelUpStatsPresentationConfig;

        public StatRewardViewModel(ILocalizationService localizationService,
                                   LevelUpStatsPresentationConfig levelUpStatsPresentationConfig)
        {
            _levelUpStatsPresentationConfig = levelUpStatsPresentationConfig;
            LocalizationService = localizationService;
        }

        [Binding]
        public int Value { get; private set; }

        [Binding]
        public int Delta { get; private set; }

        [Binding]
        public Sprite Icon { get; private set; }

        [Binding]
        public string Name { get; private set; }

        public ILocalizationService LocalizationService { get; }

        public override void UpdateModel(RewardModel model)
        {
            base.UpdateModel(model);

            var statRewardModel = Model as StatRewardModel;

            // Any other model type returns early, so the previous values stay and no change is
            // raised.
            if (statRewardModel == null)
            {
                return;
            }

            // The model supplies the numbers; the presentation config, keyed by stat id, supplies
            // the visuals.
            var statsInfo = _levelUpStatsPresentationConfig.GetInfo(statRewardModel.StatId);

            // The explicit casts narrow the model's values to int for binding.
            Value = (int) statRewardModel.Value;
            Delta = (int) statRewardModel.Delta;
            Icon = statsInfo.Icon;
            Name = statsInfo.Name;
            // A single notification is raised after all four properties are assigned, so bound
            // views refresh together.
            OnPropertiesChanged(nameof(Value), nameof(Delta), nameof(Icon), nameof(Name));
        }

        public class Factory : Factory<StatRewardViewModel>
        {
        }
    }
}
