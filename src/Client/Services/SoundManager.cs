/*
 * Plays FMOD one-shot sounds and a single music track, and exposes a volume control for each of
 * six buses. Game sound ids are turned into FMOD event ids through SoundsConfig. The constructor
 * looks up the buses once, and each volume property then reads or writes its bus handle directly.
 * One-shots go to RuntimeManager.PlayOneShot, either after a config lookup or with a raw event id,
 * and play at the origin when no position is given. Music lives in one MusicEvent: PlayMusic
 * replaces it only when the mapped event changes, and StopMusic or Dispose stops and releases it.
 */
using System;
using Aftermath.ClientConfigs;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

namespace Aftermath.Client.Services
{
    public sealed class SoundManager : ISoundManager, IDisposable
    {
        private readonly SoundsConfig _soundsConfig;

        private float _masterVolume;
        /// <summary>
        /// Null when no music is playing. Only PlayMusic sets it and only StopMusic clears it, so
        /// at most one music instance exists at a time.
        /// </summary>
        private MusicEvent _musicEvent;
        private readonly FMOD.Studio.Bus _masterBus;
        private readonly FMOD.Studio.Bus _musicBus;
        private readonly FMOD.Studio.Bus _sfxBus;
        private readonly FMOD.Studio.Bus _uiSfxBus;
        private readonly FMOD.Studio.Bus _gameplayBus;
        private readonly FMOD.Studio.Bus _voiceBus;

        /// <summary>
        /// Used by the overloads that take no position, so those sounds play at the world origin.
        /// </summary>
        private readonly Vector3 _defaultSoundPosition = Vector3.zero;

        public SoundManager(SoundsConfig soundsConfig)
        {
            _soundsConfig = soundsConfig;

            // Bus handles are fetched only here and kept in readonly fields, so later changes to
            // the config's bus names have no effect on this manager.
            _masterBus = RuntimeManager.GetBus(soundsConfig.MasterBus);
            _musicBus = RuntimeManager.GetBus(soundsConfig.MusicBus);
            _sfxBus = RuntimeManager.GetBus(soundsConfig.SfxBus);
            _uiSfxBus = RuntimeManager.GetBus(soundsConfig.SfxUiBus);
            _gameplayBus = RuntimeManager.GetBus(soundsConfig.SfxGameplayBus);
            _voiceBus = RuntimeManager.GetBus(soundsConfig.VoiceBus);
        }
        
        private void PlaySound(string soundId, Vector3 position)
        {
            RuntimeManager.PlayOneShot(_soundsConfig.GetEventBySoundId(soundId), position);
        }

        public float MasterVolume
        {
            get { return GetBusVolume(_masterBus); }
            set { SetBusVolume(_masterBus, value); }
        }

        public float MusicVolume
        {
            get { return GetBusVolume(_musicBus); }
            set { SetBusVolume(_musicBus, value); }
        }

        public float SfxVolume
        {
            get { return GetBusVolume(_sfxBus); }
            set { SetBusVolume(_sfxBus, value); }
        }

        public float UiSfxVolume
        {
            get { return GetBusVolume(_uiSfxBus); }
            set { SetBusVolume(_uiSfxBus, value); }
        }

        public float GameplaySfxVolume
        {
            get { return GetBusVolume(_gameplayBus); }
            set { SetBusVolume(_gameplayBus, value); }
        }

        public float VoiceVolume
        {
            get { return GetBusVolume(_voiceBus); }
            set { SetBusVolume(_voiceBus, value); }
        }
        
        /// <summary>
        /// Explicit interface implementation, reachable only through an ISoundManager reference. It
        /// forwards to the private PlaySound at the default position.
        /// </summary>
        void ISoundManager.PlaySound(string soundId)
        {
            PlaySound(soundId, _defaultSoundPosition);
        }

        void ISoundManager.PlaySound(string soundId, Vector3 position)
        {
            PlaySound(soundId, position);
        }

        /// <summary>
        /// Unlike PlaySound, the id is passed to FMOD as is, with no lookup in SoundsConfig.
        /// </summary>
        void ISoundManager.PlayOneShotEvent(string eventId)
        {
            RuntimeManager.PlayOneShot(eventId, _defaultSoundPosition);
        }

        void ISoundManager.PlayOneShotEvent(string eventId, Vector3 position)
        {
            RuntimeManager.PlayOneShot(eventId, position);
        }
        
        /// <summary>
        /// Keeps the current music when the mapped event id matches, so a repeated call does not
        /// restart the track. Example: with event A playing, asking for a sound mapped to A does
        /// nothing. Asking for one mapped to B runs StopMusic, which sets _musicEvent to null, and
        /// then a new B instance is created and started. releaseFadeout is passed to StopMusic
        /// unchanged.
        /// </summary>
        public void PlayMusic(string soundId, bool releaseFadeout)
        {
            var newEventId = _soundsConfig.GetEventBySoundId(soundId);
            if (_musicEvent != null && _musicEvent.EventId != newEventId)
            {
                StopMusic(releaseFadeout);
            }

            // True when nothing was playing, or right after StopMusic cleared the old event.
            if (_musicEvent == null)
            {
                _musicEvent = new MusicEvent(newEventId);
                _musicEvent.Play();
            }
        }

        /// <summary>
        /// Ignored while no music is playing. The value is not stored, so a parameter set before
        /// PlayMusic does not reach the next track.
        /// </summary>
        public void SetMusicParameter(string param, float value)
        {
            if (_musicEvent != null)
                _musicEvent.SetFloatParam(param, value);
        }

        /// <summary>
        /// With releaseFadeout false, the instance is stopped with ALLOWFADEOUT and then released.
        /// With true, it is only released, with no stop call. Either way the field is cleared, so
        /// the next PlayMusic creates a fresh instance.
        /// </summary>
        public void StopMusic(bool releaseFadeout)
        {
            if (_musicEvent != null)
            {
                if (!releaseFadeout)
                    _musicEvent.Stop();
                _musicEvent.Release();
                _musicEvent = null;
            }
        }

        private void SetBusVolume(FMOD.Studio.Bus bus, float volume)
        {
            bus.setVolume(volume);
        }

        /// <summary>
        /// Returns the volume last set on the bus. FMOD also reports finalVolume, which this method
        /// drops.
        /// </summary>
        private float GetBusVolume(FMOD.Studio.Bus bus)
        {
            float volume, finalVolume;
            bus.getVolume(out volume, out finalVolume);
            return volume;
        }
        
        #region IDisposable implementation

        /// <summary>
        /// Wraps one FMOD EventInstance created in the constructor. SoundManager calls Release once
        /// and then drops the wrapper, so no other call follows it.
        /// </summary>
        private class MusicEvent
        {
            private FMOD.Studio.EventInstance _event;

            public MusicEvent(string eventId)
            {
                _event = FMODUnity.RuntimeManager.CreateInstance(eventId);
                EventId = eventId;
            }

            public string EventId { get; private set; }

            public void Play()
            {
                _event.start();
            }

            public void Stop()
            {
                _event.stop(STOP_MODE.ALLOWFADEOUT);
            }

            public void SetFloatParam(string param, float value)
            {
                _event.setParameterValue(param, value);
            }

            public void Release()
            {
                _event.release();
            }
        }
        
        /// <summary>
        /// Passes false, so music that is playing is stopped with fade-out before release.
        /// </summary>
        public void Dispose()
        {
            StopMusic(false);
        }

        #endregion
    }
}
