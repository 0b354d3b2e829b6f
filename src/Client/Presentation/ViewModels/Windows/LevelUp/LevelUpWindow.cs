/*
 * Drives the level-up screen for a character that has just gained a level. UpdateModel takes the
 * gained level from the model and looks up the character's class levels and the level definitions
 * in the client meta config. It builds one stat reward for each tracked stat that rose since the
 * previous level, and adds a lootbox reward when the new level grants one. Showing the view mounts
 * the character view at the "Character" mounting point, hiding it resets the animator, and Accept
 * dispatches the accept action for the model's character.
 */
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Core.Utilities;
using Aftermat.Client.Core.Utilities;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Models.LevelUp;
using Aftermath.Client.Models.Rewards;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels.Rewards;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals.LevelUp;
using Aftermath.Client.Views.UI;
using Aftermath.Client.Views.UI.Managers;
using Aftermath.Client.Views.UI.Providers;
using com.solvovel.aftermath.gameconfig.model.client.transport;
using ModestTree;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Windows.LevelUp
{
    [Binding]
    public sealed class LevelUpWindow : Window<LevelUpWindowModel>
    {
        private readonly ServerConfigModel _serverConfigModel;
        private readonly IMountingPointsProvider _mountingPointsProvider;
        private readonly ICharacterViewManager _characterViewManager;
        private readonly ICharacterLevelUpAcceptedAction _characterLevelUpAcceptedAction;
        private readonly RewardViewModel.RewardViewModelsFactory _rewardViewModelsFactory;
        private readonly ILocalizationService _localizationService;
        /// <summary>
        /// Backing field for Ready; it changes only through the setter, so every change raises a
        /// notification.
        /// </summary>
        private bool _ready;

        public LevelUpWindow(IView view, IViewModelBinding binding, ServerConfigModel serverConfigModel,
            IMountingPointsProvider mountingPointsProvider, ICharacterViewManager characterViewManager,
            ICharacterLevelUpAcceptedAction characterLevelUpAcceptedAction, RewardViewModel.RewardViewModelsFactory rewardViewModelsFactory,
            ILocalizationService localizationService)
            : base(view, binding)
        {
            _serverConfigModel = serverConfigModel;
            _mountingPointsProvider = mountingPointsProvider;
            _characterViewManager = characterViewManager;
            _characterLevelUpAcceptedAction = characterLevelUpAcceptedAction;
            _rewardViewModelsFactory = rewardViewModelsFactory;
            _localizationService = localizationService;
        }
        
        [Binding]
        public ICollection<RewardViewModel> RewardViewModels { get; private set; }

        [Binding]
        public int Level { get; private set; }

        [Binding]
        public bool IsLastLevel { get; private set; }

        [Binding]
        public bool Ready
        {
            get { return _ready; }
            set
            {
                // Nothing happens unless the value changes, so setting true again does not replay
                // the animation. The level-up animation plays only on a false-to-true change.
                if (_ready != value)
                {
                    _ready = value;
                    OnPropertyChanged("Ready");

                    if (_ready)
                    {
                        _characterViewManager.PlayAnimation(CharacterAnimation.LevelUp);
                    }
                }
            }
        }

        [Binding]
        public ILocalizationService LocalizationService
        {
            get { return _localizationService; }
        }    
        
        /// <summary>
        /// Stat ids looked up in each level's Stats by Id. Their order here sets the order of the
        /// stat rewards, which come before any lootbox reward.
        /// </summary>
        private static readonly string[] RewardStats =
        {
            "MaxHealth",
            "RegenerationSpeed"
        };
        
        public override void UpdateModel(LevelUpWindowModel model)
        {
            base.UpdateModel(model);
            var clientConfig = _serverConfigModel.ClientMetaConfig;

            // The gained level drives every config lookup below, including the Level - 1 lookup
            // for the previous values.
            Level = Model.Character.LevelUp.GainedLevel.Value;
            IsLastLevel = clientConfig.CharacterLevelConfig.IsLastLevel(Level);

            // First throws if no configured character has the model's class id, so every class
            // must have an entry in the config.
            var levels = clientConfig.Characters.First(i => i.Id.Value == Model.Character.ClassId.Value).Levels;
            var rewardViewModels = new List<RewardViewModel>();

            RewardStats.ForEach(statId =>
            {
                // Both levels must exist in the config and both must list the stat, or First
                // throws. Example: at Level 5 with MaxHealth 120 at level 4 and 150 at level 5,
                // diff is 30 and the reward gets Value 150 and Delta 30.
                var prevValue = levels.First(i => i.Level.Value == Level - 1).Stats.First(i => i.Id.Value == statId).Value;
                var curValue = levels.First(i => i.Level.Value == Level).Stats.First(i => i.Id.Value == statId).Value;
                var diff = curValue - prevValue;

                // A stat that stayed the same or dropped gets no reward. The return only ends this
                // lambda call, so the next stat is still checked.
                if (diff <= 0)
                {
                    return;
                }
                
                var rewardViewModel = _rewardViewModelsFactory.Create(RewardType.Stat);
                rewardViewModel.UpdateModel(new StatRewardModel { StatId = statId, Value = curValue, Delta = diff });
                rewardViewModels.Add(rewardViewModel);                
            });

            // Like the lookups above, this throws if the gained level has no level definition.
            var levelDefinition = clientConfig.CharacterLevelConfig.LevelDefinitions.First(i => i.Level.Value == Level);
            var rewardModel = levelDefinition.LevelReward;

            // The lootbox id wrapper and its Value are both checked, so a level with no lootbox
            // adds no reward.
            if (rewardModel.LootBoxId != null && rewardModel.LootBoxId.Value != null)
            {
                var rewardViewModel = _rewardViewModelsFactory.Create(RewardType.Lootbox);
                rewardViewModel.UpdateModel(new LootboxRewardModel(RewardType.Lootbox, rewardModel.LootBoxId.Value, 100500));
                rewardViewModels.Add(rewardViewModel);
            }    
            
            // The list is replaced as a whole on each update, so rewards from an earlier level
            // never carry over.
            RewardViewModels = rewardViewModels;
            
            // Notified only after all three values are set, so bindings read a consistent state.
            OnPropertiesChanged("Level", "IsLastLevel", "RewardViewModels");
        }

        [Binding]
        public void Accept()
        {
            _characterLevelUpAcceptedAction.Dispatch(Model.Character);
        }

        protected override void OnViewShow()
        {
            base.OnViewShow();

            UpdateCharacterView();
        }

        protected override void OnViewHide()
        {
            // The animator is reset before the base hide, so the level-up animation does not keep
            // running on the shared character view.
            _characterViewManager.ResetAnimator();
            base.OnViewHide();
        }

        private void UpdateCharacterView()
        {
            _characterViewManager.SetMountigPoint(_mountingPointsProvider.Get("Character"));
        }
    }
}
