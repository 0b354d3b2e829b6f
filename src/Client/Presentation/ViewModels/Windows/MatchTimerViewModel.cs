/*
 * Formats the HUD match clock and the pre-match countdown from each gameplay model. Clock strings
 * for every second of the match are built once, on the first update with a positive duration, and
 * looked up by the rounded-up time left. Separate flags mark the final-seconds window, the last
 * minute and an active start countdown. Each drop of one second inside the final window plays a
 * counter sound through the sound manager.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs;
using Aftermath.IoC.View;
using UnityWeld.Binding;
using UnityEngine;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    [Binding]
    public class MatchTimerViewModel : ViewModel<GameplayModel>
    {   
        /// <summary>
        /// Sixty seconds; at or below this, the one-minute-left flag is set.
        /// </summary>
        private const float OneMinuteLeftThreshold = 60;
        /// <summary>
        /// The countdown cache holds keys 0 through 29.
        /// </summary>
        private const int StartMatchSecondsAllocated = 30;
        
        private readonly ISoundManager _soundManager;
        private readonly ClientConfig _clientConfig;
        
        /// <summary>
        /// Keyed by whole seconds left, from 0 up to the match duration seen on the first update
        /// with a positive duration.
        /// </summary>
        private readonly Dictionary<int, string> _matchTimeLeftFormattedAllocated = new Dictionary<int, string>();
        private readonly Dictionary<int, string> _matchSecondsLeftAllocated = new Dictionary<int, string>();
        private readonly Dictionary<int, string> _matchStartCountdownAllocated = new Dictionary<int, string>();
        
        /// <summary>
        /// Null until the first update, so the first second seen never plays the counter sound.
        /// </summary>
        private int? _lastSecond;
        
        private bool _isTimeLeftAnimated;
        private bool _isOneMinuteLeftAnimation;
        private bool _isStartCountdownNumber;
        
        public MatchTimerViewModel(
            ISoundManager soundManager,
            ClientConfig clientConfig)
        {
            _soundManager = soundManager;
            _clientConfig = clientConfig;

            // The loop is inclusive, so an animation time of 10 adds keys 0 through 10.
            for (var i = 0; i <= _clientConfig.HudScreenLastSecondsAnimationTime; i++)
            {
                _matchSecondsLeftAllocated.Add(i, i.ToString());
            }
            
            for (var i = 0; i < StartMatchSecondsAllocated; i++)
            {
                _matchStartCountdownAllocated.Add(i, i.ToString());
            }
        }
        
        [Binding] 
        public string MatchTimeLeftFormatted { get; private set; }
        
        [Binding]
        public bool IsTimeLeftAnimated
        {
            get => _isTimeLeftAnimated;
            private set
            {
                if (_isTimeLeftAnimated != value)
                {
                    _isTimeLeftAnimated = value;
                    OnPropertyChanged(nameof(IsTimeLeftAnimated));
                }
            }
        }
        
        [Binding]
        public bool IsOneMinuteLeftAnimation
        { 
            get => _isOneMinuteLeftAnimation;
            private set
            {
                if (_isOneMinuteLeftAnimation != value)
                {
                    _isOneMinuteLeftAnimation = value;
                    OnPropertyChanged(nameof(IsOneMinuteLeftAnimation));
                }
            }
        }
        
        [Binding]
        public bool IsStartCountdowNumber
        { 
            get => _isStartCountdownNumber;
            private set
            {
                if (_isStartCountdownNumber != value)
                {
                    _isStartCountdownNumber = value;
                    OnPropertyChanged(nameof(IsStartCountdowNumber));
                }
            }
        }
        
        [Binding]
        public string MatchSecondsLeft { get; private set; }

        [Binding]
        public string StartCountdownTime { get; private set; }
        
        public override void UpdateModel(GameplayModel model)
        {
            if (model.MatchTimeLeft < 0)
            {
                return;
            }
            
            // The cache is filled only once. For example, a duration of 300 adds 301 entries, 0:00
            // through 5:00, formatted with TimeLeftFormat from minutes and seconds.
            if (model.MatchDuration > 0 && _matchTimeLeftFormattedAllocated.Count == 0)
            {
                for (var i = 0; i <= model.MatchDuration; i++)
                {
                    var timeSpan = System.TimeSpan.FromSeconds((double) i);
                    _matchTimeLeftFormattedAllocated.Add(i, string.Format(_clientConfig.TimeLeftFormat, timeSpan.Minutes, timeSpan.Seconds));
                }
            }

            // Rounds up, so 59.2 seconds left shows as 60. The lookup below throws if this exceeds
            // the cached range or the cache is still empty.
            var currentSeconds = Mathf.CeilToInt(model.MatchTimeLeft);

            MatchTimeLeftFormatted = _matchTimeLeftFormattedAllocated[currentSeconds];
            OnPropertyChanged(nameof(MatchTimeLeftFormatted));

            IsTimeLeftAnimated = model.MatchTimeLeft < _clientConfig.HudScreenLastSecondsAnimationTime && model.MatchTimeLeft >= 0;
            if (IsTimeLeftAnimated)
            {
                string matchSecondsLeft = string.Empty;
                // Values with no cached string fall back to a fresh ToString.
                if (!_matchStartCountdownAllocated.TryGetValue(currentSeconds, out matchSecondsLeft))
                {
                    matchSecondsLeft = currentSeconds.ToString();
                }
                
                MatchSecondsLeft = matchSecondsLeft;
                OnPropertyChanged(nameof(MatchSecondsLeft));
            }

            // The sound plays only when the whole second drops from the previous update and time
            // left is within the final-seconds window. Equal or rising values just update the
            // stored second.
            if(_lastSecond != currentSeconds)
            {
                if (_lastSecond != null && currentSeconds < _lastSecond && model.MatchTimeLeft <= _clientConfig.HudScreenLastSecondsAnimationTime)
                {
                    _soundManager.PlaySound("LastSecondsCounter");
                }

                _lastSecond = currentSeconds;
            }
           
            IsStartCountdowNumber = model.StartCountdown >= 1;
            if (IsStartCountdowNumber)
            {
                // Rounds to nearest, so 2.6 gives 3, and the value must be below 30 to be in the
                // cache. Below 1 the flag is false and the last label stays.
                var startCountdownTimeIndex = Mathf.RoundToInt(model.StartCountdown);
                StartCountdownTime = _matchStartCountdownAllocated[startCountdownTimeIndex];
                OnPropertyChanged(nameof(StartCountdownTime)); 
            }

            // True for any time left from 0 to 60 inclusive.
            IsOneMinuteLeftAnimation = model.MatchTimeLeft <= OneMinuteLeftThreshold && model.MatchTimeLeft >= 0; 
        }
    }
}
