using FMODUnity;

using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.SoundsViews
{
    /// <summary>
    /// Registers this object as FMOD listener number ListenerNumber while IsEnabled is set and the
    /// component is active. Update then pushes its position to FMOD each frame. IsEnabled controls
    /// the listener slot directly, and OnEnable/OnDisable re-apply or clear the slot when the
    /// component is toggled while IsEnabled stays true.
    /// </summary>
    public sealed class PlayerSoundListener : MonoBehaviour
    {
        private bool _isEnabled;
        /// <summary>
        /// Index into RuntimeManager.HasListener and the listener id for location updates; it must
        /// be a valid index into that array.
        /// </summary>
        public int ListenerNumber;

        private Rigidbody _rigidBody;
        private Rigidbody2D _rigidBody2D;

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            // Acts only on a real change, so setting the same value twice does not re-run Enable
            // or Disable.
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    if (_isEnabled)
                    {
                        Enable();
                    }
                    else
                    {
                        Disable();
                    }
                }
            }
        }

        private void OnEnable()
        {
            if (IsEnabled)
            {
                Enable();
            }
        }

        private void OnDisable()
        {
            if (IsEnabled)
            {
                Disable();
            }
        }

        /// <summary>
        /// Rigidbodies are looked up afresh on each enable, so a component added later is picked up
        /// on the next enable.
        /// </summary>
        private void Enable()
        {
            RuntimeUtils.EnforceLibraryOrder();
            _rigidBody = gameObject.GetComponent<Rigidbody>();
            _rigidBody2D = gameObject.GetComponent<Rigidbody2D>();
            RuntimeManager.HasListener[ListenerNumber] = true;
            SetListenerLocation();
        }

        private void Disable()
        {
            RuntimeManager.HasListener[ListenerNumber] = false;
        }

        private void Update()
        {
            if (IsEnabled)
            {
                SetListenerLocation();
            }
        }

        /// <summary>
        /// A 3D rigidbody takes precedence; otherwise the 2D overload is used, and it receives null
        /// when neither component exists.
        /// </summary>
        private void SetListenerLocation()
        {
            if (_rigidBody)
            {
                RuntimeManager.SetListenerLocation(ListenerNumber, gameObject, _rigidBody);
            }
            else
            {
                RuntimeManager.SetListenerLocation(ListenerNumber, gameObject, _rigidBody2D);
            }
        }
    }
}
