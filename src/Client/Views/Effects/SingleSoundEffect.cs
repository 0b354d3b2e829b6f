/*
 * Fires FMOD events as one-shots while reusing instances. Each Play takes the first stored
 * instance that has stopped and was made for the current Event path, or creates and stores a new
 * one. It then starts the instance and attaches it to this transform, so overlapping plays run on
 * separate instances. Stop does nothing, letting sounds finish. IsPlaying is true while any stored
 * instance has not stopped, and OnDestroy releases them all.
 */
using System.Collections.Generic;
using FMOD.Studio;
using FMODUnity;

namespace Aftermath.Client.Views.Effects
{
    public sealed class SingleSoundEffect : SoundEffect
    {
        private struct EventData
        {
            public EventInstance EventInstance;
            /// <summary>
            /// The path an instance was made from, kept because Event is public and may change;
            /// instances for another path are not reused.
            /// </summary>
            public string EventId;
        }

        [EventRef]
        public string Event;

        private readonly List<EventData> _eventInstances = new List<EventData>();

        private void OnDestroy()
        {
            foreach (var eventInstance in _eventInstances)
            {
                eventInstance.EventInstance.release();
            }
            _eventInstances.Clear();
        }

        public override bool IsPlaying
        {
            get
            {
                for (var i = 0; i < _eventInstances.Count; i++)
                {
                    if (IsPlayed(_eventInstances[i].EventInstance))
                        return true;
                }

                return false;
            }
        }

        public override void Play()
        {
            var eventData = GetEventInstance();
            eventData.start();
            BindEventInstance(eventData, transform);
        }

        public override void Stop()
        {
        }

        private EventInstance GetEventInstance()
        {
            for (var i = 0; i < _eventInstances.Count; i++)
            {
                var data = _eventInstances[i];
                // An instance is reused only when it has fully stopped, so a sound still playing
                // is never restarted.
                if (!IsPlayed(data.EventInstance) && data.EventId == Event)
                {
                    return data.EventInstance;
                }
            }

            var eventInstance = CreateEventInstance(Event);
            _eventInstances.Add(new EventData()
            {
                EventInstance = eventInstance,
                EventId = Event
            });

            return eventInstance;
        }
    }
}
