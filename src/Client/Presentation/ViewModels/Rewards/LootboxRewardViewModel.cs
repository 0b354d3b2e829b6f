/*
 * Turns a lootbox reward model into a bindable chest icon. UpdateModel first runs the base update,
 * then, only for a LootboxRewardModel, looks up the visual for its lootbox id in the visuals
 * config (passing the server config model along), stores the chest icon and raises a change for
 * LootboxIcon.
 */
using Aftermath.Client.Models.Rewards;
using Aftermath.ClientConfigs;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Rewards
{
    [Binding]
    public sealed class LootboxRewardViewModel : RewardViewModel
    {
        private Sprite _lootboxIcon;

        private readonly LootboxesVisualsConfig _lootboxesVisualsConfig;
        private readonly Models.ServerConfigModel _serverConfigModel;

        private LootboxRewardModel _lootboxRewardModel;

        public LootboxRewardViewModel(LootboxesVisualsConfig lootboxesVisualsConfig,
                                      Models.ServerConfigModel serverConfigModel)
        {
            _lootboxesVisualsConfig = lootboxesVisualsConfig;
            _serverConfigModel = serverConfigModel;
        }

        [Binding]
        public Sprite LootboxIcon => _lootboxIcon;

        public override void UpdateModel(RewardModel model)
        {
            base.UpdateModel(model);

            // The as cast gives null for any other reward type, which clears this field but leaves
            // the previous icon and raises no notification.
            _lootboxRewardModel = model as LootboxRewardModel;

            if (_lootboxRewardModel != null)
            {
                var visual = _lootboxesVisualsConfig.GetVisual(_lootboxRewardModel.LootboxId, _serverConfigModel);

                _lootboxIcon = visual.ChestIcon;
                OnPropertyChanged(nameof(LootboxIcon));
            }
        }

        public class Factory : Factory<LootboxRewardViewModel>
        {
        }
    }
}
