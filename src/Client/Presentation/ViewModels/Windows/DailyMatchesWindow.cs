/*
 * Shows progress toward the day's match rewards. Each model update takes the largest games
 * requirement among the daily lootboxes as the bar maximum and fills the bar with the games
 * played. It keeps one progress point view model for each game count from 1 up to that maximum.
 * Points are created once and reused, and each carries whether it is reached and the chest
 * unlocked at that step, if there is one. Clicking a point's chest opens the chest opening window
 * for that chest id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityWeld.Binding;

using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Signals;

using Aftermath.Client.Services.Localization;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    [Binding]
    public sealed class DailyMatchesWindow : Window<DailyMatchesWindowModel>
    {
        private readonly Zenject.IFactory<int, DayProgressPointViewModel>   _dayProgressViewModelsFactory;
        private readonly IOpenChestOpeningWindowAction                      _openChestOpeningWindowAction;
        private readonly ISignedInAction                                    _signedInAction;
        private readonly ILocalizationService                               _localizationService;

        /// <summary>
        /// Searched by GamesRequired on each update; new points are appended and existing ones are
        /// updated in place.
        /// </summary>
        private readonly List<DayProgressPointViewModel> _dayProgressViewModels = new List<DayProgressPointViewModel>();


        #region Creators

        public DailyMatchesWindow(
                IView view,
                IViewModelBinding binding,
                DayProgressPointViewModel.Factory dayProgressViewModelsFactory,
                IOpenChestOpeningWindowAction openChestOpeningWindowAction,
                ISignedInAction signedInAction,
                ILocalizationService localizationService) : base(view, binding)
        {
            _dayProgressViewModelsFactory = dayProgressViewModelsFactory;
            _openChestOpeningWindowAction = openChestOpeningWindowAction;
            _signedInAction = signedInAction;
            _localizationService = localizationService;
        }
        #endregion

        #region Bindings

        [Binding]
        public ICollection<DayProgressPointViewModel> DayProgressViewModels
        { 
            get { return _dayProgressViewModels; } 
        }


        [Binding]
        public int ProgressMaxValue { get; private set; }


        [Binding]
        public int Progress { get; private set; }


        [Binding]
        public System.DateTime Time { get; private set; }


        [Binding]
        public bool LftBorderFilled { get; private set; }


        [Binding]
        public bool RhtBorderFilled { get; private set; }


        [Binding]
        public ILocalizationService LocalizationService
        {
            get
            {
                return _localizationService;
            }
        }


        #region Commands

        [Binding]
        public void OpenChestOpeningWindow(string chestId)
        {
            _openChestOpeningWindowAction.Dispatch(new OpenChestOpeningWindowParameters
            {
                View = this,
                ChestToOpen = chestId,
            });
        }


        [Binding]
        public void Close()
        {
            _signedInAction.Dispatch(this);
        }

        #endregion

        #endregion

        public override void UpdateModel(DailyMatchesWindowModel model)
        {
            base.UpdateModel(model);

            // The largest requirement sets the end of the bar; for example, lootboxes needing 1, 3
            // and 5 games give a maximum of 5.
            var gamesRequired = Model.DailyGames.Lootboxes.Values.Max(v => v.GamesRequired);
            var playedGames = Model.DailyGames.PlayedGames;
            ProgressMaxValue = gamesRequired;
            Progress = playedGames;
            // The left end fills after the first game and the right end once the played games
            // reach the maximum.
            LftBorderFilled = playedGames > 0;
            RhtBorderFilled = playedGames >= gamesRequired;
            Time = Model.DailyGames.ResetTime;
            OnPropertiesChanged(nameof(ProgressMaxValue), nameof(Progress), nameof(LftBorderFilled), nameof(RhtBorderFilled), nameof(Time));
            UpdateDayProgressViewModels(gamesRequired, playedGames);
        }

        private void UpdateDayProgressViewModels(int matchesPerDay, int playedMatches)
        {
            var hasNewPoint = false;
            // Runs for step counts 1 through matchesPerDay inclusive; with 5 per day and 2 played,
            // steps 1 and 2 are reached.
            for (var i = 1; i < matchesPerDay + 1; i++)
            {
                var dayProgressViewModel = _dayProgressViewModels.Find(v => v.GamesRequired == i);
                if (dayProgressViewModel == null)
                {
                    _dayProgressViewModels.Add(dayProgressViewModel = _dayProgressViewModelsFactory.Create(i));
                    // Subscribed only when the point is created, so a reused point is never
                    // subscribed twice.
                    dayProgressViewModel.OpenChestAction += OpenChestOpeningWindow;
                    hasNewPoint = true;
                }

                var model = new DayProgressPointModel
                {
                    Lootbox = null,
                    IsReached = i <= playedMatches,
                };
                // A step without a daily lootbox keeps Lootbox null; a step with one uses the
                // player's owned entry for that id, or a new entry with Count 0 when the player
                // owns none.
                var lootbox = Model.DailyGames.Lootboxes.Values.FirstOrDefault(r => r.GamesRequired == i);
                // A failed TryGetValue writes null into model.Lootbox, and the block below then
                // replaces it.
                if (lootbox != null && !Model.Lootboxes.Lootboxes.TryGetValue(lootbox.Id, out model.Lootbox)) 
                {
                    model.Lootbox = new LootboxesInfo.Lootbox
                    {
                        Id = lootbox.Id,
                        Count = 0,
                    };
                }

                dayProgressViewModel.UpdateModel(model);
            }

            // Only a grown list needs a collection notification; existing points refresh through
            // their own UpdateModel.
            if (hasNewPoint) 
            {
                OnPropertyChanged(nameof(DayProgressViewModels));
            }
        }
    }
}
