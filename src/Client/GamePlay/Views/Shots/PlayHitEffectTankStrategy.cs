/*
 * Hit-effect playback for tank shields: it hands the ally flag to the effect through SetParams
 * before playing it. TankShieldHitEffect reads that flag from args[0].
 */
using Aftermath.Client.Views.Effects;

namespace Aftermath.Client.GamePlay.Views.Shots
{
    public class PlayHitEffectTankStrategy : IPlayHitEffectStrategy
    {
        /// <summary>
        /// One array reused for every call, so a hit does not allocate a new params array.
        /// </summary>
        private readonly object[] _args = new object[1];

        public void Play(bool isAlly, Effect effect)
        {
            _args[0] = isAlly;

            effect.SetParams(_args);
            effect.Play();
        }
    }
}
