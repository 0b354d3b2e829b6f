/*
 * Drives the pre-match HUD animations from state pushed into two properties. Numbers turning
 * visible starts the countdown clip, numbers turning hidden plays the start label and then queues
 * the match timer, and SkipTimer jumps straight to the match timer. Each path is guarded by a flag
 * that is never cleared, so it runs at most once per instance. OnShowGoLabel and OnHideGoLabel
 * hide the time object and the go label, and after OnHideGoLabel a skip no longer restarts the
 * match timer.
 */
using Aftermath.Client.Views.Effects;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.Hud
{
    public class StartMatchCountdownView : MonoBehaviour
    {
        [SerializeField]
        private Animation _animation;
        [SerializeField]
        private AnimationClip _startMatchCountdownTimer;
        [SerializeField]
        private AnimationClip _showStartLabel;
        [SerializeField]
        private AnimationClip _startMatchTimer;

        [SerializeField]
        private GameObject _timeGameObject;
        [SerializeField]
        private GameObject _goLabel;

		[SerializeField]
		private SoundEffect _soundEffect;

		// Numbers .
		private bool _numbersVisible;
		private bool _numbersIsPlaying;

		private bool _startIsPlaying;

		// Start .
		private bool _startMatchIsPlaying;

		// Skip
		private bool _skipTimer;
		private bool _skipIsPlaying;

		public bool NumbersVisible
		{
			get { return _numbersVisible; }
			set
			{
				if (!_numbersVisible && value && !_numbersIsPlaying)
				{
					_numbersIsPlaying = true;
					PlayMatchCountdownTimer();
				}

				// Needs a visible-to-hidden transition; if the numbers were never shown, hiding
				// them plays nothing.
				if (_numbersVisible && !value && !_startIsPlaying)
				{
					_startIsPlaying = true;
					PlayStartLabel();
				}

				_numbersVisible = value;
			}
		}

		public bool SkipTimer
		{
			get { return _skipTimer; }
			set
			{
				_skipTimer = value;
				if (value && !_skipIsPlaying)
				{
					_skipIsPlaying = true;
					PlaySkipTImer();
				}
			}
		}

		private void PlayMatchCountdownTimer()
		{
			_animation.clip = _startMatchCountdownTimer;
			_animation.Play();
		}

        private void PlayStartLabel()
        {
			_animation.Play(_showStartLabel.name, PlayMode.StopAll);
			// CompleteOthers holds the match timer until the start label clip has finished.
			_animation.PlayQueued(_startMatchTimer.name, QueueMode.CompleteOthers);
		}

		private void PlaySkipTImer()
		{
			// _startMatchIsPlaying is set only by OnHideGoLabel.
			if (!_startMatchIsPlaying)
			{
				_animation.Play(_startMatchTimer.name, PlayMode.StopAll);
			}
		}

		public void OnShowGoLabel()
		{
			_timeGameObject.SetActive(false);
		}

		public void OnHideGoLabel()
		{
			_startMatchIsPlaying = true;
			_goLabel.SetActive(false);
		}
    }
}
