/*
 * Scans every static slowing effect for one aimed at this avatar whose matching timer finishes
 * after the current state time. The first such effect ends the scan, and the result is handed to
 * AvatarEffectSwitch.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Plays the slowing effect on a living avatar while a slowing effect that has not run out
    /// targets it.
    /// </summary>
    public sealed class SlowingEffectPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var state = gs.ProcessedState;
            var isSlowed = false;
            // Without a Health component the scan is skipped, so the effect is switched off.
            if (state.WorldState.Health[id] != null)
            {
                foreach (var effect in state.WorldState.StaticSlowingEffect)
                {
                    if (effect.Value.TargetId != id)
                        continue;
                    var timer = state.WorldState.TimerSlowingEffect[effect.Key];
                    // A finish time equal to the state time already counts as run out, so
                    // FinishTime 300 at Time 300 is not slowed.
                    if (timer != null && timer.FinishTime > state.Time)
                    {
                        isSlowed = true;
                        break;
                    }
                }
            }

            AvatarEffectSwitch.Set(((AvatarView) view).GetEffect(EffectTypes.SlowingEffect), isSlowed);
        }
    }
}
