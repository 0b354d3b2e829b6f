/*
 * Represents one point on a progress track, identified by the number of games needed to reach it.
 * UpdateModel decides whether the point shows a lootbox at all. If it does, it works out whether
 * the lootbox can be opened or is already empty, which chest icon to show, and the maximum drop
 * size. These come from the lootbox visuals config and the server config. Click raises
 * OpenChestAction with the lootbox id for a subscriber to handle.
 */
using Aftermath.Client.Models;
using Aftermath.ClientConfigs;
using System;
using Aftermath.Client.Core.Utilities;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class DayProgressPointViewModel : Aftermath.IoC.View.ViewModel<DayProgressPointModel>
    {
        public sealed class Factory : Zenject.Factory<int, DayProgressPointViewModel> { }

        private readonly int _gamesRequired;
        private readonly LootboxesVisualsConfig _lootboxesVisualsConfig;
        private readonly ServerConfigModel _serverConfigModel;

        public event Action<string> OpenChestAction;

        [Binding]
        public bool ContentVisible { get; private set; }

        [Binding]
        public bool ChestOpeningEnabled { get; private set; }

        [Binding]
        public bool NoChests { get; private set; }

        [Binding]
        public Sprite ChestIcon { get; private set; }

        [Binding]
        public int ItemCount { get; private set; }

        public string Id
        {
            // The games-required count as text serves as the id; for example, 5 gives "5".
            get { return _gamesRequired.ToString(); }
        }

        public int GamesRequired
        {
            get { return _gamesRequired; }
        }

        public DayProgressPointViewModel(int gamesRequired, LootboxesVisualsConfig lootboxesVisualsConfig, ServerConfigModel serverConfigModel)
        {
            _gamesRequired = gamesRequired;
            _lootboxesVisualsConfig = lootboxesVisualsConfig;
            _serverConfigModel = serverConfigModel;
        }

        public override void UpdateModel(DayProgressPointModel model)
        {
            base.UpdateModel(model);

            var lootbox = Model.Lootbox;
            var isReached = Model.IsReached;

            ContentVisible = lootbox != null;
            // This is notified before the early return, so the content can be hidden when there is
            // no lootbox. The remaining properties then keep their earlier values.
            OnPropertyChanged(nameof(ContentVisible));

            if(lootbox == null)
                return;

            // The cases are as follows. Not reached: both flags are false. Reached with a count of
            // 3: opening is enabled. Reached with a count of 0: NoChests is set.
            ChestOpeningEnabled = isReached && lootbox.Count != 0;
            NoChests = isReached && lootbox.Count == 0;

            var visual = _lootboxesVisualsConfig.GetVisual(lootbox.Id, _serverConfigModel);
            // The open-chest icon is shown only when the point is reached and no lootboxes remain;
            // otherwise the closed icon is used.
            ChestIcon = !isReached || lootbox.Count != 0 ? visual.ChestIcon : visual.OpenChestIcon;
            ItemCount = LootboxesInfo.GetMaxItemsInDrop(lootbox.Id, _serverConfigModel);

            OnPropertiesChanged("ChestOpeningEnabled", "NoChests", "ChestIcon", "ItemCount");
        }

        [Binding]
        public void Click()
        {
            // This needs a model with a lootbox, because Model.Lootbox is read without a check.
            OpenChestAction.SafeInvoke(Model.Lootbox.Id);
        }
    }
}
