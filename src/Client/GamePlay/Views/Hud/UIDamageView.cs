/*
 * Flashes four edge images when damage is taken. StartDamageFeedback adds a timer starting at 0 to
 * the registered instance and enables it. Each Update advances every timer, sums the curve values
 * for all of them, clamps the sum to 0..1 and uses it as the images' alpha, then drops timers past
 * the curve's last key. Overlapping hits therefore add up. Once no timers remain the images are
 * hidden and the component disables itself, so Update runs only while feedback is live.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Aftermath.Client.GamePlay.Views.Hud
{
    public class UIDamageView : MonoBehaviour
    {
        [SerializeField]
        private Image _topImage;
        [SerializeField]
        private Image _bottomImage;
        [SerializeField]
        private Image _leftImage;
        [SerializeField]
        private Image _rightImage;

        /// <summary>
        /// Default keys rise from 0 at 0 s to 1 at 0.5 s and fall back to 0 at 1 s.
        /// </summary>
        [SerializeField]
        private AnimationCurve _transparencyCurve =
            new AnimationCurve(new Keyframe(0f,0f),
                               new Keyframe(0.5f,1f),
                               new Keyframe(1f,0f));

        /// <summary>
        /// One entry per active hit, holding the seconds elapsed since that hit.
        /// </summary>
        private List<float> _damageFeedbacks = new List<float>();

        /// <summary>
        /// Read lazily once and cached, so key edits made after the first read are not picked up;
        /// the same holds for the duration below.
        /// </summary>
        private int? _numFeedbackKeys = null;
        private int NumFeedbackKeys
        {
            get
            {
                if (!_numFeedbackKeys.HasValue)
                {
                    _numFeedbackKeys = _transparencyCurve.keys.Length;
                }
                return _numFeedbackKeys.Value;
            }
        }

        private float? _feedbackDuration = null;
        private float FeedbackDuration
        {
            get
            {
                if (!_feedbackDuration.HasValue)
                {
                    if (NumFeedbackKeys > 0)
                    {
                        // The last key's time is the feedback length: 1 s with the default curve.
                        _feedbackDuration = _transparencyCurve.keys[NumFeedbackKeys - 1].time;
                    }
                    else
                    {
                        _feedbackDuration = 0;
                    }
                }
                return _feedbackDuration.Value;
            }
        }

        private void SafeEnableImage(Image img, bool flag)
        {
            if (img)
            {
                img.enabled = flag;
            }
        }

        private void SafeColorImage(Image img, Color color)
        {
            if(img)
            {
                img.color = color;
            }
        }

        private void EnableImages(bool flag)
        {
            SafeEnableImage(_topImage, flag);
            SafeEnableImage(_bottomImage, flag);
            SafeEnableImage(_leftImage, flag);
            SafeEnableImage(_rightImage, flag);
        }

        private void ColorImages(Color color)
        {
            SafeColorImage(_topImage, color);
            SafeColorImage(_bottomImage, color);
            SafeColorImage(_leftImage, color);
            SafeColorImage(_rightImage, color);
        }

        private void Awake()
        {
            // Only the first instance to wake registers; the static entry point never reaches
            // later ones.
            if (!_damageView)
            {
                _damageView = this;
            }

            EnableImages(false);

            // Stays disabled until the first StartDamageFeedback enables it.
            enabled = false;
        }

        private void OnDestroy()
        {
            if (_damageView == this)
            {
                _damageView = null;
            }
        }

        private void Update()
        {
            int numFeedbacks = _damageFeedbacks.Count;
            if (numFeedbacks > 0)
            {
                float totalStrength = 0f;
                // Iterates backwards so RemoveAt does not shift entries that have not been visited
                // yet.
                for (int i = numFeedbacks - 1; i >= 0; --i)
                {
                    // A timer still adds its curve value on the frame it expires, e.g. 0.95 plus a
                    // 0.1 frame gives 1.05, which is evaluated and then removed.
                    float curTime = _damageFeedbacks[i] + Time.deltaTime;

                    totalStrength += _transparencyCurve.Evaluate(curTime);

                    if (curTime >= FeedbackDuration)
                    {
                        // end of feedback - pop!
                        _damageFeedbacks.RemoveAt(i);
                    }
                    else
                    {
                        _damageFeedbacks[i] = curTime;
                    }
                }

                // Two hits both near the curve peak can sum past 1, e.g. 0.8 plus 0.8 gives 1.6,
                // which is clamped to 1.
                float clampedFeedback = Mathf.Clamp01(totalStrength);
                // Forces the RGB of every image to white; only alpha carries the flash.
                Color c = new Color(1f, 1f, 1f, clampedFeedback);

                ColorImages(c);
                EnableImages(true);
            }
            else
            {
                EnableImages(false);
                // Disabling stops Update until the next StartDamageFeedback enables the component
                // again.
                _damageView.enabled = false;
            }
        }

        private static UIDamageView _damageView = null;

        /// <summary>
        /// Does nothing when no instance is registered.
        /// </summary>
        public static void StartDamageFeedback()
        {
            if (_damageView)
            {
                _damageView._damageFeedbacks.Add(0);
                _damageView.enabled = true;
            }
        }
    }
}
