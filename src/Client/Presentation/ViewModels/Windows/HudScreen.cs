/*
 * Backs the in-match HUD. It exposes the weapon, score, kill log, network, status effect and match
 * timer child view models for binding. Joystick and grenade input is written straight into the
 * gameplay model's InputData, and settings and leaderboard buttons are forwarded as dispatched
 * actions. The joystick mode starts from a constructor flag, is reported once to the technical
 * statistics collector, and then follows the joystick type changed event until Dispose removes the
 * listener. UpdateModel derives the stats visibility and alive flags from each gameplay model,
 * except while match time left is negative.
 */
using Aftermath.Client.Analytics;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels.KillLog;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals.GameSettings;
using Aftermath.Common.Input;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    [Binding]
    public sealed class HudScreen : Window<GameplayModel>
    {
        private readonly IOpenGameplaySettingsWindowAction _openGameplaySettingsWindowAction;
        private readonly ILocalizationService _localizationService;
        private readonly WeaponPanel _weaponPanel;
        private readonly BadNetworkViewModel _badNetworkViewModel;
        private readonly ScoreViewModel _scoreViewModel;
        private readonly KillLogViewModel _killLogViewModel;
        private readonly StatusEffectsPanel _statusEffectPanel;
        private readonly MatchTimerViewModel _matchTimerViewModel;
        private readonly IShowLeaderboardAction _showLeaderboardAction;
        private readonly IHideLeaderboardAction _hideLeaderboardAction;

        /// <summary>
        /// Set from the constructor argument and later from the joystick type changed event. It
        /// selects the dynamic or static joystick layout.
        /// </summary>
        private bool _isJoysticDynamic;

        /// <summary>
        /// True once the start countdown has run out; kept in step by UpdateModel.
        /// </summary>
        private bool _isShowGameStats;
        private bool _isPlayerAlive;

        private readonly IJoystickTypeChangedEvent _joystickTypeChangedEvent;

        /// <summary>
        /// The collector is used only here to record the starting control type, so it is not kept
        /// as a field. The listener added at the end is removed in Dispose.
        /// </summary>
        public HudScreen(
            IView view,
            IViewModelBinding binding,
            WeaponPanel weaponPanel,
            StatusEffectsPanel statusEffectsPanel,
            bool isJoysticDynamic,
            BadNetworkViewModel badNetworkViewModel,
            ScoreViewModel scoreViewModel,
            IOpenGameplaySettingsWindowAction openGameplaySettingsWindowAction,
            IShowLeaderboardAction showLeaderboardAction,
            IHideLeaderboardAction hideLeaderboardAction,
            ILocalizationService localizationService,
            IGameplayTechnicalStatisticsCollector gameplayTechnicalStatisticsCollector,
            IJoystickTypeChangedEvent joystickTypeChangedEvent,
            KillLogViewModel killLogViewModel,
            MatchTimerViewModel matchTimerViewModel
            )
            : base(view, binding)
        {
            _weaponPanel = weaponPanel;
            _badNetworkViewModel = badNetworkViewModel;
            _scoreViewModel = scoreViewModel;
            _killLogViewModel = killLogViewModel;

            _statusEffectPanel = statusEffectsPanel;
            _matchTimerViewModel = matchTimerViewModel;

            _openGameplaySettingsWindowAction = openGameplaySettingsWindowAction;
            _isJoysticDynamic = isJoysticDynamic;
            _showLeaderboardAction = showLeaderboardAction;
            _hideLeaderboardAction = hideLeaderboardAction;
            _localizationService = localizationService;
            _joystickTypeChangedEvent = joystickTypeChangedEvent;

            // This must run after _isJoysticDynamic is assigned, because GetJoysticType reads it
            // to pick the statistics enum value.
            var joystickType = GetJoysticType();
            gameplayTechnicalStatisticsCollector.TrackControlsStartType(joystickType);
            _joystickTypeChangedEvent.AddListener(OnJoystickTypeChanged);
        }

        [Binding]
        public ILocalizationService LocalizationService => _localizationService;

        /// <summary>
        /// Any joystick type other than Dynamic counts as static. Going through the property setter
        /// raises a change notification so the bound joystick layout switches.
        /// </summary>
        private void OnJoystickTypeChanged(JoystickTypeChangedParameters joystickTypeChangedParameters)
        {
            IsJoysticDynamic = joystickTypeChangedParameters.JoystickType == JoystickType.Dynamic;
        }

        /// <summary>
        /// Maps the boolean flag to the analytics enum, for example true gives Dynamic and false
        /// gives Static.
        /// </summary>
        private GameplayTechnicalStatistics.JoystickType GetJoysticType()
        {
            return _isJoysticDynamic
                ? GameplayTechnicalStatistics.JoystickType.Dynamic
                : GameplayTechnicalStatistics.JoystickType.Static;
        }

        [Binding]
        public void ShowSettings()
        {
            _openGameplaySettingsWindowAction.Dispatch();
        }

        [Binding]
        public void ShowMatchStatistics()
        {
            _showLeaderboardAction.Dispatch();
        }

        [Binding]
        public void HideMatchStatistics()
        {
            _hideLeaderboardAction.Dispatch();
        }

        /// <summary>
        /// The setter writes the move direction into the model's input data and raises a
        /// notification on every set, even when the value is unchanged.
        /// </summary>
        [Binding]
        public Vector2 LeftJoyistickDirection
        {
            get { return Model.InputData.MoveDirection; }
            set
            {
                Model.InputData.MoveDirection = value;
                OnPropertiesChanged(nameof(LeftJoyistickDirection));
            }
        }

        /// <summary>
        /// Writes the rotate direction straight into the input data without raising any change
        /// notification.
        /// </summary>
        [Binding]
        public Vector2 RightJoyistickDirection
        {
            get { return Model.InputData.RotateDirection; }
            set { Model.InputData.RotateDirection = value; }
        }

        /// <summary>
        /// Only notifies when the cancel flag actually changes, so repeated writes of the same
        /// value from the view stay quiet.
        /// </summary>
        [Binding]
        public bool IsGrenadeCanceled
        {
            get { return Model.InputData.IsGrenadeCanceled; }
            set
            {
                if (Model.InputData.IsGrenadeCanceled != value)
                {
                    Model.InputData.IsGrenadeCanceled = value;
                    OnPropertyChanged(nameof(IsGrenadeCanceled));
                }
            }
        }

        /// <summary>
        /// Unlike the other flags, this setter raises a notification even when the value is the
        /// same.
        /// </summary>
        [Binding]
        public bool IsJoysticDynamic
        {
            get { return _isJoysticDynamic; }
            set
            {
                _isJoysticDynamic = value;
                OnPropertiesChanged(nameof(IsJoysticDynamic));
            }
        }

        [Binding]
        public WeaponPanel WeaponPanel => _weaponPanel;

        [Binding]
        public ScoreViewModel ScoreViewModel => _scoreViewModel;
        
        [Binding]
        public KillLogViewModel KillLogViewModel => _killLogViewModel;
        
        [Binding]
        public BadNetworkViewModel BadNetworkViewModel => _badNetworkViewModel;

        [Binding]
        public StatusEffectsPanel StatusEffectsPanel => _statusEffectPanel;

        [Binding]
        public MatchTimerViewModel MatchTimerViewModel => _matchTimerViewModel;

        /// <summary>
        /// The setter is private; only UpdateModel changes this flag.
        /// </summary>
        [Binding]
        public bool IsShowGameStats
        {
            get { return _isShowGameStats; }
            private set
            {
                if (_isShowGameStats != value)
                {
                    _isShowGameStats = value;
                    OnPropertyChanged(nameof(IsShowGameStats));
                }
            }
        }

        /// <summary>
        /// Only notifies on a real change, so per-frame model updates with the same alive state
        /// raise nothing.
        /// </summary>
        [Binding]
        public bool IsPlayerAlive
        {
            get { return _isPlayerAlive; }
            set
            {
                if (_isPlayerAlive != value)
                {
                    _isPlayerAlive = value;
                    OnPropertiesChanged(nameof(IsPlayerAlive));
                }
            }
        }

        private bool _grenadeIsActive;

        [Binding]
        public bool GrenadeIsActive
        {
            get { return _grenadeIsActive; }
            set
            {
                if (_grenadeIsActive != value)
                {
                    _grenadeIsActive = value;
                    OnPropertyChanged(nameof(GrenadeIsActive));
                }
            }
        }

        private bool _grenadeAiming;

        [Binding]
        public bool GrenadeAiming
        {
            get { return _grenadeAiming; }
            set
            {
                if (_grenadeAiming != value)
                {
                    _grenadeAiming = value;
                    OnPropertyChanged(nameof(GrenadeAiming));
                }
            }
        }

        /// <summary>
        /// Sets the ThrowingGrenade bit with a bitwise OR and leaves the other button bits as they
        /// are. Nothing in this class clears the bit again.
        /// </summary>
        [Binding]
        public void OnRightJoystickReleased()
        {
            Model.InputData.Buttons |= Buttons.ThrowingGrenade;
        }


        /// <summary>
        /// The base update runs first, so Model and InputData point at the new model before the
        /// early return.
        /// </summary>
        public override void UpdateModel(GameplayModel model)
        {
            base.UpdateModel(model);

            // While match time left is negative, the stats visibility and alive flags keep their
            // last values.
            if (model.MatchTimeLeft < 0)
            {
                return;
            }

            // Stats show once the countdown reaches zero. For example, StartCountdown 3 gives
            // false, and 0 or -0.5 gives true.
            IsShowGameStats = model.StartCountdown <= 0;
            
            IsPlayerAlive = model.IsPlayerAlive;
        }

        /// <summary>
        /// The listener is removed before base disposal so the event can no longer call into a
        /// disposed window.
        /// </summary>
        protected override void Dispose()
        {
            if (_joystickTypeChangedEvent != null)
            {
                _joystickTypeChangedEvent.RemoveListener(OnJoystickTypeChanged);
            }

            base.Dispose();
        }
    }
}
