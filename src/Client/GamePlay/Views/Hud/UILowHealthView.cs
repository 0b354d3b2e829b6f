/*
 * Shows a low-health overlay on a top and a bottom image through static calls.
 * StartDeathDoorFeedback enables the component and images, restarts the Animator state hashed from
 * "DamageAnim" and starts a fade-in. StopDeathDoorFeedback cancels the fade-in and starts a
 * fade-out. LateUpdate advances whichever fade timer is set, scales the images' alpha by the curve
 * value, and at the end of the fade-out turns off the animator, the images and the component.
 * Because this runs in LateUpdate, the scaling is applied after the Animator's update for that
 * frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Aftermath.Client.GamePlay.Views.Hud
{
    public class UILowHealthView : MonoBehaviour
    {
        [SerializeField]
        private Image _topImage;
        [SerializeField]
        private Image _bottomImage;
        [SerializeField]
        private Animator _animator;

        /// <summary>
        /// Default keys go from 0 at 0 s to 1 at 0.5 s; the fade-out curve mirrors this from 1 to
        /// 0.
        /// </summary>
        [SerializeField]
        private AnimationCurve _fadeInCurve = 
            new AnimationCurve(new Keyframe(0f,0f),
                               new Keyframe(0.5f,1f));

        [SerializeField]
        private AnimationCurve _fadeOutCurve =
            new AnimationCurve(new Keyframe(0f, 1f),
                               new Keyframe(0.5f, 0f));

        /// <summary>
        /// A null value means no fade of that kind is running.
        /// </summary>
        private float? _fadeInTime = null;
        private float? _fadeOutTime = null;

        private void EnableImages(bool flag)
        {
            Action<Image> setImgEnable = img =>
            {
                if (img)
                {
                    img.enabled = flag;
                }
            };

            setImgEnable(_topImage);
            setImgEnable(_bottomImage);
        }

        private void FadeImages(float transparency)
        {
            Action<Image> fadeImg = img =>
            {
                if (img)
                {
                    Color c = img.color;
                    // Multiplies the alpha already on the image rather than setting it, e.g. an
                    // alpha of 0.8 with transparency 0.5 becomes 0.4.
                    c.a *= transparency;
                    img.color = c;
                }
            };

            fadeImg(_topImage);
            fadeImg(_bottomImage);
        }

        private void Awake()
        {
            // Only the first instance to wake registers as the target of the static calls.
            if (!_lowHealthView)
            {
                _lowHealthView = this;
            }

            EnableImages(false);

            // Stays disabled until StartDeathDoorFeedback turns it on.
            enabled = false;
        }

        private void OnDestroy()
        {
            if (_lowHealthView == this)
            {
                _lowHealthView = null;
            }
        }

        private void LateUpdate()
        {
            if (_fadeInTime.HasValue)
            {
                float transparency = _fadeInCurve.Evaluate(_fadeInTime.Value);
                FadeImages(transparency);

                _fadeInTime += Time.deltaTime;

                // The fade ends once elapsed time passes the last key's time, 0.5 s with the
                // default curve.
                if (_fadeInTime.Value > _fadeInCurve.keys[_fadeInCurve.keys.Length - 1].time)
                {
                    // end of fade.
                    _fadeInTime = null;
                }
            }

            if (_fadeOutTime.HasValue)
            {
                float transparency = _fadeOutCurve.Evaluate(_fadeOutTime.Value);
                FadeImages(transparency);

                _fadeOutTime += Time.deltaTime;

                if (_fadeOutTime.Value > _fadeOutCurve.keys[_fadeOutCurve.keys.Length - 1].time)
                {
                    // end of fade.
                    _fadeOutTime = null;

                    // Cleanup goes through the static instance, which is this object when it is
                    // the registered one.
                    _lowHealthView._animator.enabled = false;
                    _lowHealthView.EnableImages(false);
                    _lowHealthView.enabled = false;
                }
            }
        }

        private static readonly int _damageAnimHash = Animator.StringToHash("DamageAnim");
        private static UILowHealthView _lowHealthView = null;

        public static void StartDeathDoorFeedback()
        {
            if(_lowHealthView)
            {
                _lowHealthView.enabled = true;
                _lowHealthView.EnableImages(true);

                _lowHealthView._animator.enabled = true;
                _lowHealthView._animator.Play(_damageAnimHash);
                // Clearing the fade-out here keeps a restart during an ongoing fade-out from being
                // shut down when that fade finishes.
                _lowHealthView._fadeInTime = 0;
                _lowHealthView._fadeOutTime = null;
            }
        }
        /// <summary>
        /// Has a visible effect only while the component is enabled; a pending fade-out timer is
        /// cleared again by the next StartDeathDoorFeedback.
        /// </summary>
        public static void StopDeathDoorFeedback()
        {
            if(_lowHealthView)
            {
                _lowHealthView._fadeInTime = null;
                _lowHealthView._fadeOutTime = 0;
            }
        }
    }
}
