/*
 * Shared FMOD helpers for sound effects: creating an instance from an event path through
 * RuntimeManager, re-attaching an instance to a transform, and a playback check.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    public abstract class SoundEffect : Effect
    {
        [SerializeField] private FMOD.Studio.STOP_MODE _stopMode;

        public FMOD.Studio.STOP_MODE StopMode => _stopMode;

        protected static EventInstance CreateEventInstance(string eventPath)
        {
            return RuntimeManager.CreateInstance(eventPath);
        }

        protected static void BindEventInstance(EventInstance eventInstance, Transform transform)
        {
            // Detaching first keeps the instance attached to only this transform when a reused
            // instance is played again.
            RuntimeManager.DetachInstanceFromGameObject(eventInstance);
            RuntimeManager.AttachInstanceToGameObject(eventInstance, transform);
        }

        protected static bool IsPlayed(EventInstance eventInstance)
        {
            PLAYBACK_STATE playbackState;
            eventInstance.getPlaybackState(out playbackState);
            // Every state but STOPPED counts as played, so starting and stopping instances are
            // still treated as busy.
            return playbackState != PLAYBACK_STATE.STOPPED;
        }
    }
}
