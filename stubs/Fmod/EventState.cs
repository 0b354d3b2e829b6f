// Part of the FMOD stand-in: what the stand-in keeps for one event instance. There is no sound
// device, so an instance only holds the state it is given.
using System.Collections.Generic;

namespace FMOD.Studio
{
    internal sealed class EventState
    {
        public EventState(string path)
        {
            Path = path;
            PlaybackState = PLAYBACK_STATE.STOPPED;
        }

        public readonly string Path;
        public PLAYBACK_STATE PlaybackState;
        public readonly Dictionary<string, float> Parameters = new Dictionary<string, float>();
        public float PositionX, PositionY, PositionZ;
        public object AttachedTo;
    }
}
