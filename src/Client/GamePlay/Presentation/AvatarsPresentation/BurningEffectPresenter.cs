/*
 * InitComponent hands the avatar view to its burning effect, when that effect is a BurningEffect.
 * Each update scans every static burning effect for one targeting this avatar and reads the timer
 * stored under the same key. FinishTime is compared in ticks: an effect finishing at tick 100
 * still burns at tick 99 but not at tick 100.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.AvatarEffects;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Plays the burning effect on a living avatar while a burning effect that has not run out
    /// targets it.
    /// </summary>
    public sealed class BurningEffectPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var avatarView = (AvatarView) view;
            var burning = avatarView.GetEffect(EffectTypes.Burning) as BurningEffect;
            if (burning != null)
            {
                burning.SetTarget(avatarView);
            }
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var state = gs.ProcessedState;
            var isBurning = false;
            // Avatars without Health never burn.
            if (state.WorldState.Health[id] != null)
            {
                foreach (var effect in state.WorldState.StaticBurningEffect)
                {
                    if (effect.Value.TargetId != id)
                        continue;
                    var timer = state.WorldState.TimerBurningEffect[effect.Key];
                    // A static burning effect without a timer counts as not burning.
                    if (timer != null && timer.FinishTime > state.Time)
                    {
                        isBurning = true;
                        break;
                    }
                }
            }

            AvatarEffectSwitch.Set(((AvatarView) view).GetEffect(EffectTypes.Burning), isBurning);
        }
    }
}
