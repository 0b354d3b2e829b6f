/*
 * Shows matchmaking progress and lets the player leave the queue. On the first UpdateModel it
 * creates one status view model per progress slot; later updates reuse them by index. Each update
 * counts found players, stores the found/total pair and search time, notifies bindings, and sets
 * the tutorial slide at the "TutorialSlide" mounting point. The leave button is enabled when the
 * view is shown, disabled by Leave before the leave action is dispatched, and reset when the view
 * is hidden.
 */
using System.Collections.Generic;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models.Matchmaking;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals;
using Aftermath.Client.Views.UI;
using Aftermath.Client.Views.UI.Managers;
using Aftermath.Client.Views.UI.Providers;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    [Binding]
    public sealed class MatchmakingWindow : Window<MatchmakingWindowModel>
    {
        private readonly ILeaveMatchMakingAction _leaveMatchMaking;
        private readonly ILocalizationService _localizationService;
        private readonly IMountingPointsProvider _mountingPointsProvider;
        private readonly ITutorialSlideManager _tutorialSlideManager;
        private readonly MatchmakignProgressStatusViewModel.Factory _statusFactory;
        /// <summary>
        /// Leave button state; false until the view is shown.
        /// </summary>
        private bool _isLeaveButtonEnabled;

        /// <summary>
        /// Created on the first UpdateModel and reused on later ones; the bound collection is this
        /// same list.
        /// </summary>
        private readonly List<MatchmakignProgressStatusViewModel> _matchmakingProgressStatusViewModels =
            new List<MatchmakignProgressStatusViewModel>();

        public MatchmakingWindow(IView view, IViewModelBinding binding, ILeaveMatchMakingAction leaveMatchMaking, ILocalizationService localizationService,
            IMountingPointsProvider mountingPointsProvider, ITutorialSlideManager tutorialSlideManager, MatchmakignProgressStatusViewModel.Factory statusFactory) : base(view, binding)
        {
            _leaveMatchMaking = leaveMatchMaking;
            _localizationService = localizationService;
            _mountingPointsProvider = mountingPointsProvider;
            _tutorialSlideManager = tutorialSlideManager;
            _isLeaveButtonEnabled = false;
            _statusFactory = statusFactory;
        }

        [Binding]
        public ILocalizationService LocalizationService
        {
            get { return _localizationService; }
        }

        public override void UpdateModel(MatchmakingWindowModel model)
        {
            base.UpdateModel(model);
            
            int playersFoundedCount = 0;

            // An empty list means this is the first update, so status view models are created.
            // Later updates index into the existing list, so their ProgressSlots must not be
            // longer than the first update's, or the index goes out of range.
            if (_matchmakingProgressStatusViewModels.Count == 0)
            {
                for (int i = 0; i < model.ProgressSlots.Length; i++)
                {
                    var matchmignProgressStatusViewModel = _statusFactory.Create();
                    _matchmakingProgressStatusViewModels.Add(matchmignProgressStatusViewModel);
                    matchmignProgressStatusViewModel.UpdateModel(model.ProgressSlots[i]);
                    if (model.ProgressSlots[i].PlayerIsFound)
                    {
                        playersFoundedCount++;
                    }
                }
            }
            else
            {
                for (int i = 0; i < model.ProgressSlots.Length; i++)
                {
                    _matchmakingProgressStatusViewModels[i].UpdateModel(model.ProgressSlots[i]);
                    if (model.ProgressSlots[i].PlayerIsFound)
                    {
                        playersFoundedCount++;
                    }
                }
            }

            // A (found, total) pair: 3 slots with PlayerIsFound out of 4 gives (3, 4).
            PlayersFoundInfo = new KeyValuePair<object, object>(playersFoundedCount, model.ProgressSlots.Length);
            FindingProgressTime = model.FindTimeInSec;

            OnPropertiesChanged("FindingProgressTime", "PlayersFoundInfo", "MatchmakingProgressStatusViewModels");
            
            // Runs on every update, after the notifications, with the slide index from the model.
            _tutorialSlideManager.SetSlide(model.TutorialSlideIndex,
                                          _mountingPointsProvider.Get("TutorialSlide"));
        }

        [Binding]
        public bool IsLeaveButtonEnabled
        {
            get { return _isLeaveButtonEnabled; }
            private set
            {
                // Bindings are notified only when the value actually changes.
                if (_isLeaveButtonEnabled != value)
                {
                    _isLeaveButtonEnabled = value;
                    OnPropertiesChanged("IsLeaveButtonEnabled");
                }

                _isLeaveButtonEnabled = value;
            }
        }

        [Binding]
        public void Leave()
        {
            // Disabled before the dispatch, so the button is off while the player leaves; only
            // OnViewShow turns it back on.
            IsLeaveButtonEnabled = false;
            _leaveMatchMaking.Dispatch();
        }

        [Binding]
        public float FindingProgressTime { get; private set; }

        [Binding]
        public string FoundStatusText { get; private set; }

        [Binding]
        public KeyValuePair<object, object> PlayersFoundInfo { get; private set; }

        [Binding]
        public ICollection<MatchmakignProgressStatusViewModel> MatchmakingProgressStatusViewModels
        {
            get { return _matchmakingProgressStatusViewModels; }
        }

        protected override void OnViewShow()
        {
            // Enabled before the base show, so the view comes up with the button active.
            IsLeaveButtonEnabled = true;
            base.OnViewShow();
        }

        protected override void OnViewHide()
        {
            // The field is set directly, without a notification. Because it is false, the next
            // OnViewShow sets true as a real change and notifies.
            _isLeaveButtonEnabled = false;
            base.OnViewHide();
        }
    }
}
