/*
 * Plays one reusable FMOD event instance, created in Awake from the Event path. Play starts it and
 * attaches it to this transform; Stop either sets a named parameter to a stop value, leaving the
 * event to end itself, or stops it with the configured mode. OnDestroy stops the instance
 * immediately and releases it.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    public sealed class LoopedSoundEffect : SoundEffect
    {
        private EventInstance _eventInstance;

        [EventRef]
        public string Event;

        /// <summary>
        /// When set, stopping is done by moving the named parameter to _paramValue instead of
        /// calling stop.
        /// </summary>
        [SerializeField] private bool _stopFadeOutWithParam;
        [SerializeField] private string _paramName;
        [SerializeField] private float _paramValue;
        [SerializeField] private float _defaultValue;

        private void Awake()
        {
            _eventInstance = CreateEventInstance(Event);
        }

        private void OnDestroy()
        {
            _eventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            _eventInstance.release();
        }

        public override bool IsPlaying => IsPlayed(_eventInstance);

        public override void Play()
        {
            // The parameter is reset to its default first, so the stop value from an earlier Stop
            // does not carry into the replay.
            if (_stopFadeOutWithParam) _eventInstance.setParameterValue(_paramName, _defaultValue);
            _eventInstance.start();
            BindEventInstance(_eventInstance, transform);
        }

        public override void Stop()
        {
            // In parameter mode the instance is not stopped here, so IsPlaying stays true until
            // FMOD reports it stopped.
            if (_stopFadeOutWithParam) _eventInstance.setParameterValue(_paramName, _paramValue);
            else _eventInstance.stop(StopMode);
        }

        public void SetEventParameter(string paramName, float value)
        {
            _eventInstance.setParameterValue(paramName, value);
        }
    }
}
