/*
 * Turns music on or off. It sets the sound manager's music volume, saves the choice in the
 * gameplay settings model and dispatches the changed action with the same parameter.
 */
using Aftermath.Client.Di;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Services;
using Aftermath.Client.Signals.GameSettings;
using Aftermath.ClientConfigs;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.GameSettings
{
    public sealed class ChangeMusicActivityCommand : ICommand<ValueReferenceParam<bool>>
    {
        private readonly ISoundManager _soundManager;
        private readonly GameplaySettingsModel _gameplaySettingsModel;
        private readonly IOnMusicActivityChangedAction _musicActivityChanged;
        private readonly SoundsConfig _soundsConfig;

        public ChangeMusicActivityCommand(
            ISoundManager soundManager,
            GameplaySettingsModel gameplaySettingsModel,
            IOnMusicActivityChangedAction musicActivityChanged,
            SoundsConfig soundsConfig)
        {
            _soundManager = soundManager;
            _gameplaySettingsModel = gameplaySettingsModel;
            _musicActivityChanged = musicActivityChanged;
            _soundsConfig = soundsConfig;
        }
        public void Execute(ValueReferenceParam<bool> isEnabled)
        {
            // Enabling restores the configured music volume, not any earlier level. Disabling sets
            // the volume to 0, so music is muted by volume rather than stopped here.
            _soundManager.MusicVolume = isEnabled.Value ? _soundsConfig.MusicVolume : 0;
            _gameplaySettingsModel.SetMusic(isEnabled.Value);
            _musicActivityChanged.Dispatch(isEnabled);
        }
    }
}
