/*
 * Base for rewards that show character progression. UpdateModel runs the base update, then, for a
 * ProgressionRewardModel, builds a new ProgressionInfo from the model's level, value and increment
 * plus a level-to-required-experience table taken from the server config. The Levels table is
 * built on first use and cached for the life of the instance. Assigning Level recomputes MaxLevel
 * against the highest level in that table. LevelUp, MainProgress and BackProgress are plain
 * notifying properties that nothing in this class writes.
 */
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Models;
using Aftermath.Client.Models.Rewards;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Views.UI.Rewards;

namespace Aftermath.Client.Presentation.ViewModels.Rewards
{
    public abstract class ProgressionRewardViewModel : RewardViewModel
    {
        private int _level;
        private bool _levelUp;
        private float _mainProgress;
        private float _backProgress;
        private Dictionary<int, int> _levels;

        private readonly ServerConfigModel _serverConfigModel;
        private readonly ILocalizationService _localizationService;

        protected ProgressionRewardViewModel(ServerConfigModel serverConfigModel,
                                             ILocalizationService localizationService)
        {
            _serverConfigModel = serverConfigModel;
            _localizationService = localizationService;
        }

        [UnityWeld.Binding.BindingAttribute]
        public int Level
        {
            get => _level;
            set
            {
                if (_level != value)
                {
                    _level = value;
                    OnPropertyChanged(nameof(Level));
                    // MaxLevel is recomputed only when Level actually changes, so it stays false
                    // until a value other than the initial 0 is assigned.
                    UpdateMaxLevel();
                }
            }
        }

        [UnityWeld.Binding.BindingAttribute]
        public bool LevelUp
        {
            get => _levelUp;
            set
            {
                if (_levelUp != value)
                {
                    _levelUp = value;
                    OnPropertyChanged(nameof(LevelUp));
                }
            }
        }

        [UnityWeld.Binding.BindingAttribute]
        public float MainProgress
        {
            get => _mainProgress;
            set
            {
                if (_mainProgress != value)
                {
                    _mainProgress = value;
                    OnPropertyChanged(nameof(MainProgress));
                }
            }
        }

        [UnityWeld.Binding.BindingAttribute]
        public float BackProgress
        {
            get => _backProgress;
            set
            {
                if (_backProgress != value)
                {
                    _backProgress = value;
                    OnPropertyChanged(nameof(BackProgress));
                }
            }
        }

        [UnityWeld.Binding.BindingAttribute]
        public bool MaxLevel { get; private set; }

        [UnityWeld.Binding.BindingAttribute]
        public ProgressionInfo ProgressionInfo { get; private set; }

        /// <summary>
        /// Keyed by level, valued by required experience, and built once on the first read. Later
        /// reads reuse this dictionary, so config changes made after that are not seen.
        /// ToDictionary throws if two definitions share a level.
        /// </summary>
        private Dictionary<int, int> Levels => _levels ?? (_levels = _serverConfigModel.ClientMetaConfig.CharacterLevelConfig.LevelDefinitions.ToDictionary(i => i.Level.Value, i => i.RequiredExperience.Value));

        [UnityWeld.Binding.BindingAttribute]
        public ILocalizationService LocalizationService => _localizationService;

        public override void UpdateModel(RewardModel model)
        {
            base.UpdateModel(model);
            // Casts the inherited Model after the base call rather than the argument. Any other
            // model type returns early and keeps the previous ProgressionInfo.
            var progressionModel = Model as ProgressionRewardModel;

            if (progressionModel == null)
            {
                return;
            }

            // A new ProgressionInfo replaces the old one on every update, and it shares the cached
            // Levels dictionary rather than a copy.
            ProgressionInfo = new ProgressionInfo
            {
                Levels = Levels,
                Level = progressionModel.Level,
                Value = progressionModel.Value,
                Increment = progressionModel.Increment,
            };
            OnPropertyChanged(nameof(ProgressionInfo));
        }

        private void UpdateMaxLevel()
        {
            // Example: with definitions for levels 1 to 30, MaxLevel becomes true only when Level
            // is 30. An empty definitions list makes Max throw InvalidOperationException.
            var maxLevel = Level == Levels.Max(i => i.Key);

            if (MaxLevel != maxLevel)
            {
                MaxLevel = maxLevel;
                OnPropertyChanged(nameof(MaxLevel));
            }
        }
    }
}
