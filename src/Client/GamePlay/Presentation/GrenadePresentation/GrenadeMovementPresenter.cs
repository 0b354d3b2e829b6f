/*
 * Keeps a grenade view's vertical position equal to the simulated grenade height, both on init and
 * on every update. The x and z the transform already has are left unchanged.
 */
using Aftermath.Client.GamePlay.Core;
using UnityEngine;
using Aftermath.Client.GamePlay.Views;
using Volatile;

namespace Aftermath.Client.GamePlay.Presentation.GrenadePresentation
{
    public sealed class GrenadeMovementPresenter : IComponentPresenter
    {
        public GrenadeMovementPresenter()
        {
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            UpdateGrenadeHeight(gs, id, view);
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            UpdateGrenadeHeight(gs, id, view);
        }

        /// <summary>
        /// Reads the GrenadeMovement component by entity id. The read–modify–assign is needed
        /// because Transform.position returns a Vector3 copy.
        /// </summary>
        private void UpdateGrenadeHeight(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var grenadeMovement = gs.ProcessedState.WorldState.GrenadeMovement[id];
            var pos = view.Transform.position;
            pos.y = grenadeMovement.Height;
            view.Transform.position = pos;
        }
    }
}
