/*
 * Plays an avatar's Heal effect while any ExtinguishBurning component in the world state targets
 * that avatar. The component list is scanned linearly on every update and the first match is used.
 * The effect is started only if it is not already playing, and it is never stopped here.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.WorldState;
using UnityEngine;
using Aftermath.Client.Views.Effects;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public class ExtinguishEffectPresenter : IComponentPresenter
    {
        public ExtinguishEffectPresenter()
        {

        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {

        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            ExtinguishBurning extinguishBurning = null;
            foreach(ExtinguishBurning c in gs.ProcessedState.WorldState.ExtinguishBurning.ComponentValues)
            {
                if (c.TargetId == id)
                {
                    extinguishBurning = c;
                    break;
                }
            }

            // The cast to Effect throws InvalidCastException if GetEffect returns a different
            // type.
            Effect effectController = (Effect)((AvatarView)view).GetEffect(EffectTypes.Heal);
            if (extinguishBurning != null)
            {
                if (effectController.IsPlaying)
                {
                    return;
                }

                effectController.Play();
            }
        }
    }
}
