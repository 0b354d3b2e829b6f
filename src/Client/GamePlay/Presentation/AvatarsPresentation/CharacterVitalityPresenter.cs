/*
 * Reacts to each avatar's death and revival and, for the local player, drives the respawn
 * countdown on the match statistics screen. An avatar counts as dead when its health component is
 * missing. _deadAvatars records which deaths have been handled, so the death animation, collider
 * disable and effect shutdown run once per death, and the revive path runs once when health
 * returns. While the local player is dead, every update recomputes respawn progress and remaining
 * time from its spawn request and shows the screen; reviving hides it.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Common.Extensions;
using Aftermath.Common.WorldState;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public sealed class CharacterVitalityPresenter : IComponentPresenter
    {
        /// <summary>
        /// Ids whose death has already been handled; an id is added on death and removed on
        /// revival.
        /// </summary>
        private readonly List<uint> _deadAvatars = new List<uint>();
        private readonly IPlayerAvatarIdService _localPlayerAvatarService;
        private readonly MatchStatisticsModel _matchStatisticsModel;
        private readonly MatchStatisticsScreen _matchStatisticsScreen;
        /// <summary>
        /// Effect types whose visuals are stopped when an avatar dies; other effects keep running.
        /// </summary>
        private readonly List<EffectTypes> _effectsToDisable = new List<EffectTypes>()
        {
            EffectTypes.Burning,
            EffectTypes.Heal,
            EffectTypes.SlowingEffect,
            EffectTypes.WeaponPowershotCharge,
        };
        
        public CharacterVitalityPresenter(IPlayerAvatarIdService localPlayerAvatarService,
                                         MatchStatisticsModel matchStatisticsModel,
                                         MatchStatisticsScreen matchStatisticsScreen)
        {
            _localPlayerAvatarService = localPlayerAvatarService;
            _matchStatisticsModel = matchStatisticsModel;
            _matchStatisticsScreen = matchStatisticsScreen;
        }

        void IComponentPresenter.InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        void IComponentPresenter.UpdateComponent(ProcessedGameStateData stateData, uint id, IEntityView view)
        {
            var localPlayerId = _localPlayerAvatarService.Get();
            var isLocalPlayer = id == localPlayerId;
            var gameState = stateData.ProcessedState;
            var time = isLocalPlayer
                ? gameState.Time
                : stateData.RenderedWorldTime;
            
            var entity = gameState.WorldState[id];
            
            var avatarView = (AvatarView) view;
            var health = entity.Health;
            if (health == null && !_deadAvatars.Contains(entity.Id))
            {
                _deadAvatars.Add(id);
                Vector3 lastDamageDirection = Vector3.zero;
                var lastDamageDirectionComponent = gameState.WorldState.LastDamageDirection[id];
                if (lastDamageDirectionComponent != null)
                {
                    // The 2D damage direction is laid onto the horizontal plane, mapping x to x
                    // and y to z. It is then turned into the avatar's local space, so the death
                    // animation gets a direction relative to the avatar's facing. Without a
                    // component the zero vector is used.
                    lastDamageDirection = new Vector3(lastDamageDirectionComponent.LastDamageDirectionVector.x, 0, lastDamageDirectionComponent.LastDamageDirectionVector.y);
                }
                lastDamageDirection = avatarView.Transform.InverseTransformDirection(lastDamageDirection);
                avatarView.CharacterAnimationController.Die(new Vector2(lastDamageDirection.x, lastDamageDirection.z));
                avatarView.Collider.enabled = false;
                DisableEffects(avatarView);
                if (isLocalPlayer)
                {
                    UpdateModel(entity.RequestAvatarSpawn, time);
                    UpdateWindow(_matchStatisticsModel);
                }
            }

            if (health != null && _deadAvatars.Contains(entity.Id))
            {
                _deadAvatars.Remove(id);
                avatarView.Collider.enabled = true;
                avatarView.CharacterAnimationController.Revive();
                if (isLocalPlayer)
                {
                    ((IView) _matchStatisticsScreen).Hide();
                }

                avatarView.CharacterGameplayViewController.UpdateMaterials();
            }

            if (!isLocalPlayer)
            {
                return;
            }

            // This runs on every update while the local player stays dead, so the countdown and
            // progress keep advancing until health returns.
            if (_deadAvatars.Contains(localPlayerId))
            {
                UpdateModel(entity.RequestAvatarSpawn, time);
                UpdateWindow(_matchStatisticsModel);
            }
        }
        
        private void UpdateWindow(MatchStatisticsModel model)
        {
            _matchStatisticsScreen.UpdateModel(model);
            ((IView) _matchStatisticsScreen).Show();
        }

        /// <summary>
        /// Progress is the share of the respawn wait already spent, capped at 1, and 0 when the
        /// request and spawn times coincide. Example: RequestTime 100, Time 250 and current time
        /// 160 give respawnTime 150, spent 60, Progress 0.4, and 90 ticks left, stored as 90 / 30 =
        /// 3.
        /// </summary>
        private void UpdateModel(RequestAvatarSpawn requestAvatarSpawn, int time)
        {
            var respawnTime = requestAvatarSpawn.Time - requestAvatarSpawn.RequestTime;
            var spentWaitingForRespawn = Math.Min(time - requestAvatarSpawn.RequestTime, respawnTime);
            _matchStatisticsModel.Progress = respawnTime != 0
                ? spentWaitingForRespawn / ((float) respawnTime)
                : 0f;
            // The remaining time never goes below zero once the spawn time has passed.
            var timeToRespawn = Math.Max(requestAvatarSpawn.Time - time, 0);
            _matchStatisticsModel.TimeToRespawn = timeToRespawn * (1f / 30f);
        }

        /// <summary>
        /// Stops every entry in the avatar's effect list whose key appears in _effectsToDisable;
        /// the inner loop breaks at the first matching type.
        /// </summary>
        private void DisableEffects(AvatarView view)
        {
            var effectFxs = view.EffectsFx;
            for (var i = 0; i < effectFxs.Count; i++)
            {
                var disable = false;
                var kvp = effectFxs[i];
                for (var j = 0; j < _effectsToDisable.Count; j++)
                {
                    if (kvp.Key == _effectsToDisable[j])
                    {
                        disable = true;
                        break;
                    }
                }

                if (disable)
                {
                    kvp.Value.Stop();
                }
            }            
        }
    }
}
