/*
 * Health bar that fills to a value from 0 to 1, colored by whether it belongs to the local player,
 * an ally or an enemy. Damage and low-health feedback depend on the local-player flag that SetTeam
 * sets, so SetTeam should run before SetProgress. SetActive shows or hides the bar and ends any
 * low-health feedback the bar started.
 */
using Aftermath.Client.GamePlay.Views.Hud;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class HealthView : MonoBehaviour
    {
        private AvatarView _avatarView;
        [SerializeField, FormerlySerializedAs("EnemyHealthColor")] private Color _enemyHealthColor;
        [SerializeField, FormerlySerializedAs("FriendlyHealthColor")] private Color _friendlyHealthColor;
        [SerializeField, FormerlySerializedAs("PlayerHealthColor")] private Color _playerHealthColor;

        [SerializeField] private Image _foreground;

        /// <summary>
        /// Fraction at or below which low-health feedback starts; above it the feedback stops.
        /// </summary>
        [SerializeField] private float _lowHealthThreshold = 0.25f;

        private bool _isLocalPlayer;
        private float _previous;
        private bool _isActive = true;
        private bool _deathEffectActive;

        public AvatarView AvatarView => _avatarView ?? (_avatarView = GetComponentInParent<AvatarView>());
        
        public bool IsPlayer => _isLocalPlayer;

        public void SetProgress(float progress)
        {
            var newValue = Mathf.Clamp01(progress);
            // Changes of 0.01 or less are ignored, and the raw value is compared with the last
            // stored clamped one. Example: with 0.5 stored, progress 0.505 is skipped and 0.48
            // updates the bar.
            if (Mathf.Abs(_previous - progress) > 0.01f)
            {
                if (_isLocalPlayer)
                {
                    // Only a drop starts damage feedback; gains don't.
                    if (newValue < _previous)
                    {
                        UIDamageView.StartDamageFeedback();
                    }
                    
                    // _deathEffectActive makes start and stop run once per threshold crossing: 0.3
                    // to 0.2 starts the feedback, further drops don't restart it, and 0.2 to 0.4
                    // stops it.
                    if (newValue <= _lowHealthThreshold && !_deathEffectActive)
                    {
                        _deathEffectActive = true;
                        UILowHealthView.StartDeathDoorFeedback();
                    }
                    else if (newValue > _lowHealthThreshold && _deathEffectActive )
                    {   
                        UILowHealthView.StopDeathDoorFeedback();
                        _deathEffectActive = false;
                    }
                }
                
                _foreground.fillAmount = newValue;
                _previous = newValue;
            }
        }

        public void SetTeam(int teamId, int playerTeamId, bool isPlayer)
        {
            // The local player's color wins over team; otherwise the same team gets the friendly
            // color and any other team the enemy color.
            var color = isPlayer ? _playerHealthColor : (teamId == playerTeamId ? _friendlyHealthColor : _enemyHealthColor);
            _foreground.color = color;
            _isLocalPlayer = isPlayer;
        }

        public void SetActive(bool active)
        {
            if (_isActive != active)
            {
                gameObject.SetActive(active);
                _isActive = active;

                // Hiding the bar also ends the low-health feedback this bar started, so the effect
                // does not persist after the bar is gone.
                if (!_isActive && _deathEffectActive)
                {
                    UILowHealthView.StopDeathDoorFeedback();
                    _deathEffectActive = false;
                }
            }
        }
    }
}
