/*
 * Places an entity's view on each update by reading its world Transform from the processed state
 * and copying the converted Unity position and rotation onto the view; initialisation does
 * nothing, so the view only moves on its first update.
 */
using UnityEngine;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Views;
using WorldTransform = Aftermath.Common.WorldState.Transform;


namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public sealed class TransformPresenter : IComponentPresenter
    {

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            
        }
        
        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            WorldTransform transform = gs.ProcessedState.WorldState.Transform[id];
            view.Transform.SetPositionAndRotation(transform.Position.GetUnityPosition(), transform.Angle.GetUnityRotation());
        }
    }
}
