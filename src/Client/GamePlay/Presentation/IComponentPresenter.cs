/*
 * Presents one component of an entity: InitComponent sets up its view from state, and
 * UpdateComponent refreshes it from later states.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation
{
    public interface IComponentPresenter
    {
        void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view);

        void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view);
    }
}
