/*
 * Pushes startup volume levels into the sound manager. Master, gameplay effects and UI effects
 * volumes come straight from SoundsConfig, while music, effects and voice volumes are taken from
 * the config only when the matching player toggle in GameplaySettingsModel is on, and set to zero
 * otherwise.
 */
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Application;
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using Aftermath.IoC.Commands;
using UnityEngine;

namespace Aftermath.Client.Commands.Startup
{
    public class InitializeSoundManagerSettingsCommand : ICommand
    {
        private readonly ISoundManager _soundManager;
        private readonly SoundsConfig _soundsConfig;
        private readonly GameplaySettingsModel _gameplaySettingsModel;

        public InitializeSoundManagerSettingsCommand(
            ISoundManager soundManager,
            SoundsConfig soundsConfig,
            GameplaySettingsModel gameplaySettingsModel)
        {
            _soundManager = soundManager;
            _soundsConfig = soundsConfig;
            _gameplaySettingsModel = gameplaySettingsModel;
        }

        public void Execute()
        {
            _soundManager.MasterVolume = _soundsConfig.MasterVolume;
            _soundManager.GameplaySfxVolume = _soundsConfig.SfxGameplayVolume;
            _soundManager.UiSfxVolume = _soundsConfig.SfxUiVolume;

            // A disabled toggle writes 0 instead of skipping the assignment, so a previously
            // applied volume is overwritten.
            _soundManager.MusicVolume = _gameplaySettingsModel.MusicEnabled ? _soundsConfig.MusicVolume : 0f;
            _soundManager.SfxVolume = _gameplaySettingsModel.SfxEnabled ? _soundsConfig.SfxVolume : 0f;
            // Voice volume follows the SfxEnabled toggle, so switching effects off also silences
            // voice.
            _soundManager.VoiceVolume = _gameplaySettingsModel.SfxEnabled ? _soundsConfig.VoiceVolume : 0f;
        }
    }
}
