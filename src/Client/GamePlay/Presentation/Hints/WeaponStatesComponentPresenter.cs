/*
 * On every update, refreshes the weapon highlight view model from the injected WeaponsInfo. Init
 * does nothing. The state, id and view arguments are never read, so it works with the null view
 * the hints presenter passes.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Presentation.ViewModels.Hints;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.Hints
{
    public class WeaponStatesComponentPresenter : IComponentPresenter
    {
        private readonly WeaponsInfo _weaponsInfo;
        private readonly WeaponsHighligtStatesViewModel _weaponsHighligtStates;

        public WeaponStatesComponentPresenter(WeaponsInfo weaponsInfo, WeaponsHighligtStatesViewModel weaponsHighligtStates)
        {
            _weaponsInfo = weaponsInfo;
            _weaponsHighligtStates = weaponsHighligtStates;
        }

        void IComponentPresenter.InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        void IComponentPresenter.UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            _weaponsHighligtStates.UpdateModel(_weaponsInfo);
        }
    }
}
