/*
 * Hit-effect playback used for barrels, characters and static geometry: it ignores the ally flag
 * and simply plays the effect.
 */
using Aftermath.Client.Views.Effects;

namespace Aftermath.Client.GamePlay.Views.Shots
{
    public class PlayHitEffectDefaultStrategy : IPlayHitEffectStrategy
    {
        public void Play(bool isAlly, Effect effect)
        {
            effect.Play();
        }
    }
}
