using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.Aiming
{
    /// <summary>
    /// View for managing aiming view
    /// </summary>
    public sealed class AimingView : MonoBehaviour
    {
        private IAimable _target;

        /// <summary>
        /// Switching targets removes the highlight from the old one before highlighting the new
        /// one; a null target is not guarded.
        /// </summary>
        public void StartAiming(IAimable target)
        {
            // Re-aiming at the current target does not toggle its highlight again.
            if (_target == target)
            {
                // already aiming target
                return;
            }

            if (_target != null)
            {
                // stop aiming already, because we selected new target
                _target.ToggleHighlight(false);
            }

            _target = target;
            _target.ToggleHighlight(true);
        }

        public void StopAiming()
        {
            if(_target!=null)
            {
                _target.ToggleHighlight(false);
                _target = null;
            }
        }
    }
}
