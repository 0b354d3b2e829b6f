/*
 * Reload sound wrapper: Awake caches the required SingleSoundEffect, InitEffect sets which sound
 * event it plays, and Play/Stop forward to it. InitEffect must run after Awake and before Play for
 * the chosen event to be used.
 */
using Aftermath.Client.Views.Effects;

using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.SoundsViews
{
    /// <summary>
    /// RequireComponent keeps the SingleSoundEffect present, so the GetComponent lookup in Awake
    /// finds it.
    /// </summary>
    [RequireComponent(typeof(SingleSoundEffect))]
    public sealed class ReloadSoundView : MonoBehaviour
    {
        private SingleSoundEffect _effect;

        private void Awake()
        {
            _effect = GetComponent<SingleSoundEffect>();
        }

        public void InitEffect(string eventId)
        {
            _effect.Event = eventId;
        }

        public void Play()
        {
            _effect.Play();
        }

        public void Stop()
        {
            _effect.Stop();
        }
    }
}
