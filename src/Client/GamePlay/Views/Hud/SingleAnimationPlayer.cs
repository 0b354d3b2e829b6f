/*
 * Plays the assigned clip the first time PlayAnimation is set to true; the flag is never cleared,
 * so every later assignment, true or false, does nothing.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.Hud
{
    public class SingleAnimationPlayer : MonoBehaviour
    {
        [SerializeField]
        private AnimationClip _animationClip;
        [SerializeField]
        private Animation _animation;

		private bool _isPlaying;

		public bool PlayAnimation
		{
			get { return _isPlaying; }
			set
			{
				if (value && !_isPlaying)
				{
					_isPlaying = true;
					Play();
				}
			}
		}

		private void Play()
		{
			// for unity 5.3.x bug.
			_animation.clip = _animationClip;
			_animation.Play();
		}
    }
}
