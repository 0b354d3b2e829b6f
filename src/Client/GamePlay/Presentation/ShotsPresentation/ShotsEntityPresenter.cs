using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Extensions;

namespace Aftermath.Client.GamePlay.Presentation.ShotsPresentation
{
    /// <summary>
    /// One shooting effect per shot of the world state, chosen by the shooter and its weapon type;
    /// a looping effect is shared by the shots of one weapon and stops when its shot is gone.
    /// </summary>
    public sealed class ShotsEntityPresenter : EntityPresenter
    {
        private readonly IShootingViewProvider _shootingViewProvider;
        private readonly IPlayerAvatarIdService _avatarIdService;

        public ShotsEntityPresenter(List<IComponentPresenter> componentPresenters, IViewsWorld viewsWorld,
            IShootingViewProvider shootingViewProvider, IPlayerAvatarIdService avatarIdService)
            : base(componentPresenters, viewsWorld)
        {
            _shootingViewProvider = shootingViewProvider;
            _avatarIdService = avatarIdService;
        }

        public override void Create(ProcessedGameStateData stateData)
        {
            CreateViews(stateData, stateData.ProcessedState.WorldState.Shot);
        }

        public override void Update(ProcessedGameStateData stateData)
        {
            UpdateViews(stateData, stateData.ProcessedState.WorldState.Shot);
        }

        public override void Destroy(ProcessedGameStateData stateData)
        {
            DeleteView(stateData, stateData.ProcessedState.WorldState.Shot);
        }

        /// <summary>
        /// A shot whose shooter has no weapon in hand this tick gets no view yet.
        /// </summary>
        protected override bool CreationAllowed(uint componentId, ProcessedGameStateData stateData)
        {
            var worldState = stateData.ProcessedState.WorldState;
            var shot = worldState.Shot[componentId];
            return worldState.CurrentWeapon[shot.ShooterId] != null;
        }

        protected override IEntityView CreateView(ProcessedGameStateData stateData, uint componentId)
        {
            var state = stateData.ProcessedState;
            var shot = state.WorldState.Shot[componentId];
            var weaponEntityId = state.WorldState.CurrentWeapon[shot.ShooterId].Weapon.Id;
            var weaponType = state.RuleBook.ItemInstance[weaponEntityId].ItemType.ItemType.Name;
            var localId = _avatarIdService.Get();

            var view = _shootingViewProvider.GetShootingView(shot.ShooterId, weaponType);
            view.WeaponEntityId = weaponEntityId;
            view.ShotTime = shot.ShotTime;
            view.IsOwnerPlayer = shot.ShooterId == localId;
            view.InitLayer(state.AreFriendly(localId, shot.ShooterId));
            return view;
        }

        protected override void DestroyView(ProcessedGameStateData stateData, uint componentId, IEntityView view)
        {
            // A single shot plays out on its own; a loop runs only while its shot exists.
            var shootingView = (IShootingView) view;
            if (shootingView.ShotType != ShotType.SingleShot && shootingView.IsPlaying())
            {
                shootingView.Stop();
            }
        }

        protected override void UpdateView(ProcessedGameStateData stateData, uint componentId, IComponentPresenter presenter,
            IEntityView view)
        {
            presenter.UpdateComponent(stateData, componentId, view);
        }
    }
}
