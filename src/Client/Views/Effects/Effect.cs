using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    /// <summary>
    /// Base for all effects. Subclasses report IsPlaying and start or stop. Show, Hide and
    /// SetParams do nothing unless overridden.
    /// </summary>
    [System.Serializable]
    public abstract class Effect : MonoBehaviour, IEffect, IDisableDuringPlayingEffect
    {
        public abstract bool IsPlaying { get; }

        public abstract void Play();

        public abstract void Stop();

        public virtual void SetParams(params object[] args)
        {
        }

        /// <summary>
        /// composite effect - force stop and start as soon as it become possible to play
        /// </summary>
        public virtual bool IsCanPlaying => true;

        public virtual void Show()
        {
        }

        public virtual void Hide()
        {
        }
    }
}
