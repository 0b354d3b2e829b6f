/*
 * Drives the lootbox entry point: daily match progress toward the largest games requirement, the
 * owned lootbox count, the reset timer and the icon of the best owned lootbox. UpdateModel
 * recomputes all values from the model and configs and notifies them together. Two bound commands
 * raise events so the owner can open the daily matches window or the chest opening window. The
 * chest window opens only when at least one lootbox is owned.
 */
using System;
using System.Linq;
using Aftermath.Client.Models;
using Aftermath.IoC.View;
using UnityWeld.Binding;
using Aftermath.ClientConfigs;
using Aftermath.Client.Core.Utilities;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class LootBoxesEntryPointViewModel : ViewModel<LootBoxesModel>
    {
        private readonly LootboxesConfig _lootboxesConfig;
        private readonly LootboxesVisualsConfig _lootboxesVisualsConfig;
        private readonly ServerConfigModel _serverConfigModel;
        
        [Binding]
        public int ProgressMaxValue { get; private set; }
        
        [Binding]
        public int Progress { get; private set; }
        
        [Binding]
        public int LootBoxCount { get; private set; }

        [Binding]
        public bool LootBoxMarkerVisible { get; private set; }
        
        [Binding]
        public bool TimerVisible { get; private set; }
        
        [Binding]
        public DateTime Time { get; private set; }
        
        [Binding]
        public Sprite ChestIcon { get; private set; }

        public event Action OpenDailyMatchesWindowAction;
        public event Action OpenChestOpeningWindowAction;

        public LootBoxesEntryPointViewModel(LootboxesConfig lootboxesConfig, 
            LootboxesVisualsConfig lootboxesVisualsConfig,
            ServerConfigModel serverConfigModel)
        {
            _lootboxesConfig = lootboxesConfig;
            _lootboxesVisualsConfig = lootboxesVisualsConfig;
            _serverConfigModel = serverConfigModel;
        }

        public override void UpdateModel(LootBoxesModel model)
        {
            base.UpdateModel(model);

            // Total across lootbox types; it is 0 when none are owned, which hides the marker.
            var lootboxesCount = Model.Lootboxes.Lootboxes.Values.Sum(v => v.Count);
            // The target is the largest GamesRequired among daily lootboxes, so requirements of 3,
            // 5 and 10 give 10. LINQ Max throws on an empty set, so at least one daily entry is
            // needed.
            var targetProgress = Model.DailyGames.Lootboxes.Values.Max(v => v.GamesRequired);
            var progress = Model.DailyGames.PlayedGames;
            var bestLootbox = Model.Lootboxes.GetBetterLootbox(_lootboxesConfig);
            
            ProgressMaxValue = targetProgress;
            Progress = progress;
            LootBoxCount = lootboxesCount;
            LootBoxMarkerVisible = lootboxesCount != 0;
            // The timer shows once the target is reached, for example at 10 of 10 played, and
            // stays shown past it.
            TimerVisible = progress >= targetProgress;
            Time = Model.DailyGames.ResetTime;
            // With no best lootbox, for example when none are owned, the icon is null.
            ChestIcon = bestLootbox != null
                ? _lootboxesVisualsConfig.GetVisual(bestLootbox, _serverConfigModel).ChestSmallIcon
                : null;
            
            OnPropertiesChanged("ProgressMaxValue", "Progress", "LootBoxCount", "LootBoxMarkerVisible", "TimerVisible",
                                    "Time", "ChestIcon");
        }

        [Binding]
        public void OpenDailyMatchesWindow()
        {
            OpenDailyMatchesWindowAction.SafeInvoke();
        }

        [Binding]
        public void OpenChestOpeningWindow()
        {
            // Uses the count from the last update; with nothing owned, no event is raised.
            if (LootBoxCount == 0)
            {
                return;
            }
            OpenChestOpeningWindowAction.SafeInvoke();
        }
    }
}
