/*
 * Drives in-match hints for the local player. On the first Create it builds the hint context from
 * stored hint data and the game state, initializes the component presenters with the local avatar
 * id and a null view, sets the Self object of interest, and drops hints already mastered. Each
 * Update, if hints are enabled and the match start time has been reached, it refreshes the context
 * through the update adapters. It then re-checks the shown UI and world hints for closing, walks
 * the remaining hints to show new ones, and finally updates the component presenters. Dispose
 * records a played match in the stored data.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Adapters;
using Aftermath.Client.GamePlay.Adapters.Hints;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Providers.Hints;
using Aftermath.ClientConfigs.Hints;
using Aftermath.Common;
using Aftermath.Common.RuleBook;

namespace Aftermath.Client.GamePlay.Presentation.Hints
{
    public class HintsEntityPresenter : IEntityPresenter, IDisposable
    {
        private readonly List<IComponentPresenter> _componentPresenters;
        /// <summary>
        /// Holds the pending hints, the single shown UI hint and the shown world hints. Hints leave
        /// the pending list once mastered.
        /// </summary>
        private readonly HintGameStateModel _hintGameStateModel;
        private readonly StorageHintData _storageHintData;

        private readonly IAdapter<IHintContext, StorageHintData, GameState>
            _initContextAdapter;

        private readonly List<IUpdateHintContextAdapter> _updateContextAdapters;
        private readonly IPlayerAvatarIdService _avatarIdProvider;
        private readonly HintsConfig _hintsConfig;
        private readonly IHintWorldUiProvider _hintWorldUiProvider;
        private readonly GameplaySettingsModel _settings;

        /// <summary>
        /// Guards the one-time setup in Create, and decides whether Dispose counts a played match.
        /// </summary>
        private bool _inited;
        /// <summary>
        /// Game state from the last Update that got past the early returns. The world-hint UI
        /// provider receives it.
        /// </summary>
        private GameState _nowState;

        /// <summary>
        /// Starts as the injected context. It is replaced by the init adapter on the first Create,
        /// and by each update adapter's result on every Update.
        /// </summary>
        private IHintContext _hintContext;

        public HintsEntityPresenter(IHintContext hintContext,
                                     HintGameStateModel hintGameStateModel,
                                     StorageHintData storageHintData,
                                     IAdapter<IHintContext, StorageHintData, GameState> initContextAdapter,
                                     List<IUpdateHintContextAdapter> updateContextAdapters,
                                     IPlayerAvatarIdService avatarIdProvider,
                                     HintsConfig hintsConfig,
                                     IHintWorldUiProvider hintWorldUiProvider,
                                     List<IComponentPresenter> componentPresenters,
                                     GameplaySettingsModel settings)
        {
            _componentPresenters = componentPresenters;
            _hintContext = hintContext;
            _storageHintData = storageHintData;
            _initContextAdapter = initContextAdapter;
            _updateContextAdapters = updateContextAdapters;
            _avatarIdProvider = avatarIdProvider;
            _hintGameStateModel = hintGameStateModel;
            _hintsConfig = hintsConfig;
            _hintWorldUiProvider = hintWorldUiProvider;
            _settings = settings;

            _inited = false;
        }

        public void Create(ProcessedGameStateData stateData)
        {
            if (!_inited)
            {
                _inited = true;

                // Built from stored data plus the current state, replacing the injected context.
                _hintContext = _initContextAdapter.Adapt(_storageHintData, stateData.ProcessedState);
                var localAvatarId = _avatarIdProvider.Get();

                for (var i = 0; i < _componentPresenters.Count; i++)
                {
                    // Component presenters get the local avatar id and a null view, so they must
                    // not read the view.
                    _componentPresenters[i].InitComponent(stateData, localAvatarId, null);
                }

                // Sets the Self object-of-interest state to true for the local avatar id.
                _hintContext.AppearanceHintsStateModel.SetObjectOfInterestState(ObjectOfInterest.Self, true, localAvatarId);

                for (var i = 0; i < _hintGameStateModel.Hints.Count; i++)
                {
                    // Hints already mastered at setup are dropped. The i-- keeps the index on the
                    // element shifted into the removed slot.
                    if (!_hintGameStateModel.Hints[i].MasteryReached(_hintContext)) continue;

                    _hintGameStateModel.Hints.RemoveAt(i);
                    i--;
                }
            }
        }

        public void Update(ProcessedGameStateData stateData)
        {
            var localAvatarId = _avatarIdProvider.Get();

            // With hints disabled, everything shown is cleared on each update. Component
            // presenters still run, so their view models get the empty state.
            if (!_settings.HintsEnabled)
            {
                ForceCloseAllHints();
                for (var i = 0; i < _componentPresenters.Count; i++)
                {
                    _componentPresenters[i].UpdateComponent(stateData, localAvatarId, null);
                }

                return;
            }

            // With no pending hints, this return also skips the component presenter updates, so
            // their view models keep their last values.
            if (_hintGameStateModel.Hints.Count == 0) return;
            _hintContext.NowTime = stateData.ProcessedState.Time;
            // Before TimeWhenStartedMatch nothing is shown or updated, though NowTime has already
            // been advanced.
            if (_hintContext.AppearanceHintsStateModel.TimeWhenStartedMatch > _hintContext.NowTime) return;

            _nowState = stateData.ProcessedState;

            for (var i = 0; i < _updateContextAdapters.Count; i++)
            {
                // Each adapter's return value replaces the context in turn, so the rest of Update
                // uses the last adapter's result.
                _hintContext = _updateContextAdapters[i].Adapt(_nowState, localAvatarId);
            }

            // Shown hints are checked for closing before new ones are chosen, so a closed UI hint
            // frees its slot in this same pass.
            ProcessShowingUiHint();
            ProcessShowingWorldHints();

            // Remembered so a change of UI hint during this pass can be detected below. An empty
            // string is used when nothing is shown.
            var oldShowingUiHintId = _hintGameStateModel.ShowingUiHint != null
                ? _hintGameStateModel.ShowingUiHint.Id
                : string.Empty;

            for (var i = 0; i < _hintGameStateModel.Hints.Count; i++)
            {
                var hint = _hintGameStateModel.Hints[i];
                // A mastered hint is removed by reference, and i-- keeps the loop index in step.
                if (hint.MasteryReached(_hintContext))
                {
                    _hintGameStateModel.Hints.Remove(hint);
                    i--;
                    continue;
                }

                // Other HintPlace values are ignored.
                switch (hint.HintPlace)
                {
                    case HintPlace.UI:
                        ProcessUiHint(hint);
                        break;
                    case HintPlace.World:
                        ProcessWorldHint(hint);
                        break;
                }
            }

            // The show time is recorded only when the shown UI hint changed in this pass, so a
            // hint that stays shown keeps its earlier time.
            if (_hintGameStateModel.ShowingUiHint != null &&
                oldShowingUiHintId != _hintGameStateModel.ShowingUiHint.Id)
            {
                _hintContext.AppearanceHintsStateModel.SetLastTimeHintShown(_hintGameStateModel.ShowingUiHint.Id,
                                                                             _hintContext.NowTime);
            }

            for (var i = 0; i < _componentPresenters.Count; i++)
            {
                _componentPresenters[i].UpdateComponent(stateData, localAvatarId, null);
            }
        }

        public void Destroy(ProcessedGameStateData stateData)
        {
        }

        protected bool ProcessCurrentHint(IHint hint)
        {
            // A hint that can hide gets its close time recorded and is added to the closed hints,
            // before mastery is checked.
            var shouldClose = hint.CanHide(_hintContext);
            if (shouldClose)
            {
                _hintContext.AppearanceHintsStateModel.SetLastTimeHintClosed(hint.Id, _hintContext.NowTime);
                _hintContext.MasteryHintsStateModel.AddClosedHint(hint.Id);
            }

            var isMastered = hint.MasteryReached(_hintContext);

            // Either closing or mastery tells the caller to stop showing the hint. Mastered hints
            // leave the pending list later in Update.
            return shouldClose || isMastered;
        }

        protected void ProcessShowingUiHint()
        {
            if (_hintGameStateModel.ShowingUiHint == null) return;

            var isRemove = ProcessCurrentHint(_hintGameStateModel.ShowingUiHint);
            if (isRemove)
            {
                // Removal clears the id from HintsShowingNow, the shown slot and the IsHintShowed
                // flag together.
                _hintContext.AppearanceHintsStateModel.HintsShowingNow.Remove(_hintGameStateModel.ShowingUiHint.Id);
                _hintGameStateModel.ShowingUiHint = null;
                _hintContext.AppearanceHintsStateModel.IsHintShowed = false;
            }
        }

        protected void ProcessShowingWorldHints()
        {
            for (var i = 0; i < _hintGameStateModel.ShowingWorldHints.Count; i++)
            {
                var hint = _hintGameStateModel.ShowingWorldHints[i];
                var isRemove = ProcessCurrentHint(hint);
                if (isRemove)
                {
                    // A removed world hint leaves both the shown list and HintsShowingNow. Hints
                    // that stay get their world UI target refreshed with the current state.
                    _hintGameStateModel.ShowingWorldHints.Remove(hint);
                    i--;
                    _hintContext.AppearanceHintsStateModel.HintsShowingNow.Remove(hint.Id);
                    continue;
                }

                var objectOfInterest =
                    _hintContext.AppearanceHintsStateModel.GetObjectOfInterest(
                        _hintsConfig.GetWorldHintObjectOfInterest(hint.Id));
                _hintWorldUiProvider.Set(hint.Id, objectOfInterest, _nowState);
            }
        }

        protected void ProcessUiHint(IHint hint)
        {
            // A hint already in the UI slot is left alone. Any other showable hint replaces the
            // current one, whose close time is recorded, so within one pass the last showable hint
            // in list order ends up shown.
            if (_hintGameStateModel.ShowingUiHint == null ||
                hint.Id != _hintGameStateModel.ShowingUiHint.Id)
            {
                var shouldShow = hint.CanShow(_hintContext);
                if (!shouldShow) return;

                if (_hintGameStateModel.ShowingUiHint != null)
                {
                    _hintContext.AppearanceHintsStateModel.SetLastTimeHintClosed(_hintGameStateModel.ShowingUiHint.Id,
                                                                                  _hintContext.NowTime);
                }

                _hintGameStateModel.ShowingUiHint = hint;
                _hintContext.AppearanceHintsStateModel.IsHintShowed = true;
                _hintContext.AppearanceHintsStateModel.HintsShowingNow.Add(hint.Id);
            }
        }

        protected void ProcessWorldHint(IHint hint)
        {
            // Пока что только одна подсказка может быть
            if (_hintGameStateModel.ShowingWorldHints.Count == 0)
            {
                // Because this runs only while nothing is shown, the first showable world hint in
                // list order takes the place.
                var shouldShow = hint.CanShow(_hintContext);
                if (shouldShow)
                {
                    _hintGameStateModel.ShowingWorldHints.Add(hint);
                    // Unlike UI hints, a world hint's show time is recorded as soon as it is
                    // chosen.
                    _hintContext.AppearanceHintsStateModel.SetLastTimeHintShown(hint.Id, _hintContext.NowTime);
                    _hintContext.AppearanceHintsStateModel.HintsShowingNow.Add(hint.Id);

                    var objectOfInterest = _hintContext.AppearanceHintsStateModel.GetObjectOfInterest(
                        _hintsConfig.GetWorldHintObjectOfInterest(hint.Id));
                    _hintWorldUiProvider.Set(hint.Id, objectOfInterest, _nowState);
                }
            }
        }

        private void ForceCloseAllHints()
        {
            // Only the shown state is cleared. Pending hints stay in Hints, so re-enabling hints
            // can show them again.
            _hintGameStateModel.ShowingUiHint = null;
            _hintGameStateModel.ShowingWorldHints.Clear();
            _hintContext.AppearanceHintsStateModel.HintsShowingNow.Clear();
        }

        /// <summary>
        /// Marks stored hint data as having been in a match once the presenter is disposed, with
        /// one more match played for the player's class.
        /// </summary>
        public void Dispose()
        {
            // The played class is only available from the context built in Create, so the match
            // count is bumped and copied into storage only after setup. WasInMatch is set either
            // way.
            if (_inited)
            {
                var appearance = _hintContext.AppearanceHintsStateModel;
                appearance.AddMatchPlayed(appearance.PlayedClass);
                _storageHintData.MatchesPlayedByClass[appearance.PlayedClass] = appearance.GetMatchPlayed(appearance.PlayedClass);
            }
            _storageHintData.WasInMatch = true;
        }
    }
}
