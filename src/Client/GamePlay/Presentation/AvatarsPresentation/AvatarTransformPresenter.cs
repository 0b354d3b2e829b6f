using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Puts the avatar view where the simulation has the avatar; an avatar without a transform in
    /// this state keeps its last place.
    /// </summary>
    public sealed class AvatarTransformPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            Apply(gs, id, view);
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            Apply(gs, id, view);
        }

        private static void Apply(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var transform = gs.ProcessedState.WorldState.Transform[id];
            if (transform == null)
                return;

            view.Transform.SetPositionAndRotation(transform.Position.GetUnityPosition(), transform.Angle.GetUnityRotation());
        }
    }
}
