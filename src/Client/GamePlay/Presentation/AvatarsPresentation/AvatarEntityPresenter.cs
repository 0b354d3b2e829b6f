/*
 * Avatar views come from pools rather than being built each time, so DestroyView mirrors
 * CreateView. CreateView marks the view local when its id matches the player's avatar id and
 * attaches a floating UI that follows the view's transform. It also spawns one stopped effect per
 * EffectTypes value as a child of the avatar, and places the avatar at once when a transform
 * exists. DestroyView returns the effects, the UI and the avatar view to their pools, and it
 * clears the effect list so the pooled view comes back empty.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Factories;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.UI;
using Aftermath.Client.Views.Effects;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// One pooled avatar view per avatar of the world state, with its floating UI and one effect of
    /// each status effect type; all of them go back to their pools when the avatar leaves.
    /// </summary>
    public sealed class AvatarEntityPresenter : EntityPresenter
    {
        /// <summary>
        /// Enum.GetValues runs once for the class, and each avatar gets one effect per EffectTypes
        /// value.
        /// </summary>
        private static readonly EffectTypes[] EffectTypesToSpawn = (EffectTypes[]) Enum.GetValues(typeof(EffectTypes));

        private readonly AvatarView.Pool _avatarPool;
        private readonly AvatarUi.Pool _avatarUiPool;
        private readonly IAvatarEffectsPool _effectsPool;
        private readonly IPlayerAvatarIdService _avatarIdService;

        public AvatarEntityPresenter(List<IComponentPresenter> componentPresenters, IViewsWorld viewsWorld,
            AvatarView.Pool avatarPool, AvatarUi.Pool avatarUiPool, IAvatarEffectsPool effectsPool,
            IPlayerAvatarIdService avatarIdService)
            : base(componentPresenters, viewsWorld)
        {
            _avatarPool = avatarPool;
            _avatarUiPool = avatarUiPool;
            _effectsPool = effectsPool;
            _avatarIdService = avatarIdService;
        }

        public override void Create(ProcessedGameStateData stateData)
        {
            CreateViews(stateData, stateData.ProcessedState.WorldState.Avatar);
        }

        public override void Update(ProcessedGameStateData stateData)
        {
            UpdateViews(stateData, stateData.ProcessedState.WorldState.Avatar);
        }

        public override void Destroy(ProcessedGameStateData stateData)
        {
            DeleteView(stateData, stateData.ProcessedState.WorldState.Avatar);
        }

        protected override IEntityView CreateView(ProcessedGameStateData stateData, uint componentId)
        {
            var view = _avatarPool.Spawn();
            // True only for the avatar whose id equals the local player's avatar id.
            view.IsLocalPlayer = componentId == _avatarIdService.Get();

            var avatarUi = _avatarUiPool.Spawn();
            avatarUi.SetTarget(view.Transform);
            view.SetAvatarUi(avatarUi);

            for (var i = 0; i < EffectTypesToSpawn.Length; i++)
            {
                var effect = _effectsPool.Spawn(EffectTypesToSpawn[i]);
                // worldPositionStays is false, so the effect keeps its local offset under the
                // avatar and moves with it.
                effect.transform.SetParent(view.Transform, false);
                // Stopped at spawn so every status effect starts off; presenters such as the
                // burning and heal ones turn it on through AvatarEffectSwitch.
                effect.Stop();
                view.EffectsFx.Add(new KeyValuePair<EffectTypes, IEffect>(EffectTypesToSpawn[i], effect));
            }

            // Placed at once, so the first frame does not show the avatar at the pool's position.
            var transform = stateData.ProcessedState.WorldState.Transform[componentId];
            if (transform != null)
            {
                view.Transform.SetPositionAndRotation(transform.Position.GetUnityPosition(), transform.Angle.GetUnityRotation());
            }

            return view;
        }

        protected override void DestroyView(ProcessedGameStateData stateData, uint componentId, IEntityView view)
        {
            var avatarView = (AvatarView) view;
            var effects = avatarView.EffectsFx;
            for (var i = 0; i < effects.Count; i++)
            {
                // The key tells the pool which type's pool the effect returns to. The cast relies
                // on the effects having come from this pool in CreateView.
                _effectsPool.Despawn(effects[i].Key, (Effect) effects[i].Value);
            }
            // Cleared so the next avatar using this pooled view does not inherit returned effects;
            // otherwise CreateView would add a second set beside them.
            effects.Clear();

            if (avatarView.AvatarUi != null)
            {
                _avatarUiPool.Despawn(avatarView.AvatarUi);
            }

            // The avatar view goes back last, after the effects and UI attached to it have been
            // returned.
            _avatarPool.Despawn(avatarView);
        }

        protected override void UpdateView(ProcessedGameStateData stateData, uint componentId, IComponentPresenter presenter,
            IEntityView view)
        {
            presenter.UpdateComponent(stateData, componentId, view);
        }
    }
}
