/*
 * Placeholder effect: Play and Stop do nothing and it always reports itself playing.
 */
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    public class EmptyEffect : Effect
    {
        private bool _isPlaying = true;

        public override bool IsPlaying => _isPlaying;

        public override void Play()
        {
        }

        public override void Stop()
        {
        }
    }
}
