/*
 * Spawns floating damage numbers for hits dealt by the local player's avatar. All the work happens
 * in Create, which walks the DamageNumber components, skips those from other sources or too old,
 * and spawns a number view over the target's live view or, once it has died, over a died view
 * implementing IDamageNumberTarget. Two dictionaries keyed by component id remember the number
 * view on screen and the creation tick last shown, and a hide callback drops the entry when that
 * view hides. Update and Destroy do nothing.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.DamageViews;
using Aftermath.Client.GamePlay.Views.UI;
using Aftermath.Common;
using Aftermath.Common.WorldState.DamageSystems;
using ZENRIVAN.Logs;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.DamagePresentation
{
    public sealed class DamageNumberEntityPresenter : IEntityPresenter
    {
        /// <summary>
        /// Damage numbers more than this many ticks older than the rendered world time are ignored.
        /// </summary>
        private const int TickThreshold = 15;
        
        private readonly IViewsWorld _viewsWorld;
        private readonly IPlayerAvatarIdService _avatarIdService;
        private readonly int _showFrequency;
        private readonly GamePlaySceneUi _sceneUi;

        private readonly Dictionary<uint, ShownNumber> _activeDamageNumberViews = new Dictionary<uint, ShownNumber>();
        private readonly Dictionary<uint, uint> _lastProcessedDamage = new Dictionary<uint, uint>();
        private readonly List<IEntityView> _diedViews = new List<IEntityView>();  

        public DamageNumberEntityPresenter(IPlayerAvatarIdService avatarIdService, IViewsWorld viewsWorld, float showFrequency, GamePlaySceneUi sceneUi)
        {
            _avatarIdService = avatarIdService;
            _viewsWorld = viewsWorld;
            _sceneUi = sceneUi;

            // Scaled by TICK_RATE and truncated to ticks; it is the minimum gap before a
            // component's number may be replaced.
            _showFrequency = (int) (showFrequency * InitParameters.TICK_RATE);
        }

        public void Dispose()
        {
        }

        public void Create(ProcessedGameStateData stateData)
        {
            GameState gs = stateData.ProcessedState;
            foreach (var damageNumberPair in gs.WorldState.DamageNumber)
            {
                if (damageNumberPair.Value.Source.Id != _avatarIdService.Get())
                {
                    continue;
                }

                // Example: created at tick 100, it is still handled at rendered time 115 (115 is
                // not less than 115) but skipped at 116.
                if (damageNumberPair.Value.CreatedTime + TickThreshold < stateData.RenderedWorldTime)
                {
                    continue;
                }

                // A component is handled only if it was never shown or its CreatedTime changed
                // since the last spawn.
                if (!_lastProcessedDamage.TryGetValue(damageNumberPair.Key, out uint lastProcessedTime) 
                    || lastProcessedTime != damageNumberPair.Value.CreatedTime)
                {
                    if (!_activeDamageNumberViews.TryGetValue(damageNumberPair.Key, out ShownNumber shownNumber))
                    {
                        SpawnView(damageNumberPair.Key,
                            damageNumberPair.Value.Damage,
                            damageNumberPair.Value.CreatedTime,
                            damageNumberPair.Value.Target.Id,
                            damageNumberPair.Value.DamageType, 
                            damageNumberPair.Value.DamageProgress / 100f);
                    }
                    else
                    {
                        if (shownNumber.ShownTime == damageNumberPair.Value.CreatedTime)
                        {
                            continue;
                        }

                        // Replacement needs both more than _showFrequency ticks since the current
                        // number was shown and the new hit created exactly on the rendered tick.
                        // Otherwise the hit is not recorded, so later calls check it again until
                        // it ages past TickThreshold.
                        if (shownNumber.ShownTime + _showFrequency < stateData.RenderedWorldTime
                            && damageNumberPair.Value.CreatedTime == stateData.RenderedWorldTime)
                        {
                            // The old entry is removed first because SpawnView uses Add, which
                            // throws on an existing key; the old number view is not hidden here.
                            _activeDamageNumberViews.Remove(damageNumberPair.Key);
                            SpawnView(damageNumberPair.Key,
                                damageNumberPair.Value.Damage,
                                damageNumberPair.Value.CreatedTime,
                                damageNumberPair.Value.Target.Id,
                                damageNumberPair.Value.DamageType,
                                damageNumberPair.Value.DamageProgress / 100f);
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// The target's live view is used first; otherwise the first died view implementing
        /// IDamageNumberTarget. With neither, it returns without recording anything, so the hit can
        /// be retried on a later call.
        /// </summary>
        private void SpawnView(uint key, uint damage, uint createdTime, uint target, DamageType damageType, float progress)
        {
            IEntityView view = _viewsWorld.GetEntityView(target);
            if (view == null)
            {
                _viewsWorld.GetDiedViewsNonAlloc(target, _diedViews);
                for (int i = 0; i < _diedViews.Count; i++)
                {
                    if (_diedViews[i] is IDamageNumberTarget)
                    {
                        view = _diedViews[i];
                        break;
                    }
                }

                if (view == null)
                {
                    return;
                }
            }
            
            DamageNumberViewProvider damageNumberViewProvider = _sceneUi.DamageNumberViewProvider;
            DamageNumberView numberView = damageNumberViewProvider.SpawnView();
            _activeDamageNumberViews.Add(key, new ShownNumber {View = numberView, ShownTime = createdTime});
            _lastProcessedDamage[key] = createdTime;
            
            numberView.Reset();
            numberView.OnDamageNumberHide += OnDamageNumberHidden;
            // Damage is cast to int for display; the caller divided DamageProgress by 100, so 50
            // arrives here as 0.5.
            numberView.Show((int) damage, damageNumberViewProvider, damageType, view.Transform, progress);
        }

        private void OnDamageNumberHidden(DamageNumberView damageNumberView)
        {
            // Unsubscribes first so the handler added in SpawnView runs once per shown number,
            // then scans every entry for this view; the last match gives the key, and with no
            // match the key stays 0.
            damageNumberView.OnDamageNumberHide -= OnDamageNumberHidden;
            uint key = 0;
            
            foreach (var number in _activeDamageNumberViews)
            {
                if (number.Value.View == damageNumberView)
                {
                    key = number.Key;
                }
            }
            
            _activeDamageNumberViews.Remove(key);
        }

        public void Update(ProcessedGameStateData stateData) { }

        public void Destroy(ProcessedGameStateData stateData) { }

        /// <summary>
        /// Pairs a shown number view with the CreatedTime it displays, used to skip repeats and to
        /// time replacements.
        /// </summary>
        private struct ShownNumber
        {
            public uint ShownTime;
            public DamageNumberView View;
        }
    }
}
