/*
 * Plays a hit effect, given an ally flag and the effect instance.
 */
using Aftermath.Client.Views.Effects;

namespace Aftermath.Client.GamePlay.Views.Shots
{
    public interface IPlayHitEffectStrategy
    {
        void Play(bool isAlly, Effect effect);
    }
}
