/*
 * Maps a progress value onto a named parameter of a looped sound effect, sending it to FMOD only
 * when the value changes by more than Mathf.Epsilon.
 */
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    public class SoundProgressEffect : MonoBehaviour, IProgressEffect
    {
        [SerializeField]
        private LoopedSoundEffect _loopedSoundEffect;

        [SerializeField]
        private string _parameterName;

        /// <summary>
        /// Starts at 0, so setting progress to 0 first sends nothing to the sound.
        /// </summary>
        private float _currentProgress;

        public float Progerss
        {
            get => _currentProgress;
            set
            {
                if (Mathf.Abs(_currentProgress - value) > Mathf.Epsilon)
                {
                    _currentProgress = value;
                    _loopedSoundEffect.SetEventParameter(_parameterName, value);
                }
            }
        }
    }
}
