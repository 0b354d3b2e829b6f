/*
 * Turns sound effects on or off, covering both effect and voice volumes. It then stores the choice
 * in the gameplay settings model and dispatches the changed action with the same parameter.
 */
using Aftermath.Client.Di;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Services;
using Aftermath.Client.Signals.GameSettings;
using Aftermath.ClientConfigs;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.GameSettings
{
    public sealed class ChangeSfxActivityCommand : ICommand<ValueReferenceParam<bool>>
    {
        private readonly ISoundManager _soundManager;
        private readonly GameplaySettingsModel _gameplaySettingsModel;
        private readonly IOnSFXActivityChangedAction _activityChangedAction;
        private readonly SoundsConfig _soundsConfig;

        public ChangeSfxActivityCommand(
            ISoundManager soundManager,
            GameplaySettingsModel gameplaySettingsModel,
            IOnSFXActivityChangedAction activityChangedAction,
            SoundsConfig soundsConfig)
        {
            _soundManager = soundManager;
            _gameplaySettingsModel = gameplaySettingsModel;
            _activityChangedAction = activityChangedAction;
            _soundsConfig = soundsConfig;
        }
        public void Execute(ValueReferenceParam<bool> isEnabled)
        {
            // Both volumes follow the one flag. True takes each volume from the sounds config and
            // false sets each to 0, so voice has no separate toggle here.
            _soundManager.SfxVolume = isEnabled.Value ? _soundsConfig.SfxVolume : 0;
            _soundManager.VoiceVolume = isEnabled.Value ? _soundsConfig.VoiceVolume : 0;
            _gameplaySettingsModel.SetSfx(isEnabled.Value);
            _activityChangedAction.Dispatch(isEnabled);
        }
    }
}
