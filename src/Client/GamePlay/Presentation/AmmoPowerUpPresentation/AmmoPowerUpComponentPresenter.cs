using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.AmmoPowerUpPresentation
{
    /// <summary>
    /// Plays the spawn of a power-up that is available and the pick-up when it gets taken; only a
    /// change of the picked-up flag plays anything.
    /// </summary>
    public sealed class AmmoPowerUpComponentPresenter : IComponentPresenter
    {
        private readonly Dictionary<uint, bool> _pickedUp = new Dictionary<uint, bool>();

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var pickedUp = gs.ProcessedState.WorldState.AmmoPowerUp[id].PickedUpAmmo;
            _pickedUp[id] = pickedUp;
            var powerUpView = (AmmoPowerUpView) view;
            if (pickedUp)
                powerUpView.PickUpAmmo();
            else
                powerUpView.SpawnAmmo();
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var pickedUp = gs.ProcessedState.WorldState.AmmoPowerUp[id].PickedUpAmmo;
            if (_pickedUp.TryGetValue(id, out var previous) && previous == pickedUp)
                return;

            _pickedUp[id] = pickedUp;
            var powerUpView = (AmmoPowerUpView) view;
            if (pickedUp)
                powerUpView.PickUpAmmo();
            else
                powerUpView.SpawnAmmo();
        }
    }
}
