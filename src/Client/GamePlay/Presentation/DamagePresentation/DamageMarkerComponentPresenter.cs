/*
 * Shows a hit-direction marker on the local avatar when a DamageMarker appears: on initialisation
 * it takes the unit direction from the marker's source position to its target position and passes
 * it, with the source id, to the avatar's damage view. Updates do nothing.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.WorldState;
using ZENRIVAN.Logs;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.DamagePresentation
{
    public sealed class DamageMarkerComponentPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            AvatarView avatarView = view as AvatarView;
            if (avatarView != null)
            {
                DamageMarker marker = gs.ProcessedState.WorldState.DamageMarker[id];
                Vector3 source = marker.Source.Transform.Position.GetUnityPosition();
                Vector3 target = marker.Target.Transform.Position.GetUnityPosition();
                // If source and target sit at the same point, Unity's normalized gives a zero
                // vector.
                Vector3 direction = (target - source).normalized;
                avatarView.DamageView.ShowDamage(marker.Source.Id, direction);
            }
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view) { }
    }
}
