/*
 * Plays a grenade explosion for a component id, using processed state data and its entity view.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.GrenadePresentation
{
    public interface IGrenadeExplodingPresenter
    {
        void Explode(ProcessedGameStateData stateData, uint componentId, IEntityView view);
    }
}
