/*
 * Each update scans every heal in the world state. The effect plays while one of them targets this
 * living avatar with positive Hp, and AvatarEffectSwitch keeps it from restarting.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Plays the avatar's heal effect while some heal in the state targets it.
    /// </summary>
    public sealed class HealEffectPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var isHealed = false;
            var state = gs.ProcessedState;
            if (state.WorldState.Health[id] != null)
            {
                foreach (var heal in state.WorldState.Heal)
                {
                    // A heal with zero or negative Hp does not count.
                    if (heal.Value.Target.Id == id && heal.Value.Hp > 0)
                    {
                        isHealed = true;
                        break;
                    }
                }
            }

            AvatarEffectSwitch.Set(((AvatarView) view).GetEffect(EffectTypes.Heal), isHealed);
        }
    }
}
