/*
 * Holds player gameplay settings: joystick type, sound effects, music, graphics preset and hints.
 * The constructor reads each one from storage, falling back to config or built-in defaults. Each
 * setter does nothing when the value is unchanged; otherwise it updates the property, writes the
 * key and flushes storage at once.
 */
using System;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.Services.LocalStorage;
using Aftermath.ClientConfigs;

namespace Aftermath.Client.GamePlay.Models {
    public class GameplaySettingsModel {
        private const string JoystickTypeKey = "JoystickType";
        private const string SfxKey = "SfxEnabled";
        private const string MusicKey = "MusicEnabled";
        private const string GraphicsQualityKey = "GraphicsQuality";
        private const string HintsEnabledKey = "HintsEnabled";

        public GameplaySettingsModel(ControlsConfig controlsConfig, IStorageService storageService, GraphicsQualityDb graphicsQualityDb) {
            _storageService = storageService;

            // If reading or casting the stored joystick value throws, the config's joystick type
            // is used instead.
            try {
                JoystickType = (JoystickType) _storageService.GetInt(JoystickTypeKey, (int) controlsConfig.JoystickType);
            } catch (Exception) {
                JoystickType = controlsConfig.JoystickType;
            }
            // Sound, music and hints default to on when nothing is stored.
            SfxEnabled = _storageService.GetBool(SfxKey, true);
            MusicEnabled = _storageService.GetBool(MusicKey, true);
            // With no stored preset, the database's QualityPresetIndex is used.
            CurrentGraphicsPreset = _storageService.GetInt(GraphicsQualityKey, graphicsQualityDb.QualityPresetIndex);
            HintsEnabled = _storageService.GetBool(HintsEnabledKey, true);
        }

        /// <summary>
        /// Comparing first means an unchanged value causes no write and no Flush.
        /// </summary>
        public void SetJoystickType(JoystickType joystickType) {
            if (JoystickType != joystickType) {
                JoystickType = joystickType;
                _storageService.SetInt(JoystickTypeKey, (int) joystickType);
                _storageService.Flush();
            }
        }

        public void SetSfx(bool val) {
            if (SfxEnabled != val) {
                SfxEnabled = val;
                _storageService.SetBool(SfxKey, SfxEnabled);
                _storageService.Flush();
            }
        }

        public void SetMusic(bool val) {
            if (MusicEnabled != val) {
                MusicEnabled = val;
                _storageService.SetBool(MusicKey, MusicEnabled);
                _storageService.Flush();
            }
        }

        public void SetQualityPreset(int val) {
            if (CurrentGraphicsPreset != val) {
                CurrentGraphicsPreset = val;
                _storageService.SetInt(GraphicsQualityKey, val);
                _storageService.Flush();
            }
        }

        public void SetHintsEnabled(bool val) {
            if (HintsEnabled != val) {
                HintsEnabled = val;
                _storageService.SetBool(HintsEnabledKey, val);
                _storageService.Flush();
            }
        }

        public JoystickType JoystickType { get; private set; }
        public bool SfxEnabled { get; private set; }
        public bool MusicEnabled { get; private set; }
        public int CurrentGraphicsPreset { get; private set; }
        public bool HintsEnabled { get; private set; }

        private readonly IStorageService _storageService;
    }
}
