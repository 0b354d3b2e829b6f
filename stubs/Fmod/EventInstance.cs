// Stand-in for FMOD Studio's FMOD.Studio.EventInstance: a handle to one playing (or stopped)
// event. The default value is an invalid handle. There is no sound device: start and stop only
// change the playback state the instance reports.
namespace FMOD.Studio
{
    public struct EventInstance
    {
        internal readonly int Handle;

        internal EventInstance(int handle)
        {
            Handle = handle;
        }

        internal EventState State
        {
            get { return Handle == 0 ? null : StudioSystem.Find(Handle); }
        }

        public bool isValid()
        {
            return State != null;
        }

        public RESULT start()
        {
            var state = State;
            if (state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            lock (StudioSystem.Sync)
            {
                state.PlaybackState = PLAYBACK_STATE.PLAYING;
            }
            return RESULT.OK;
        }

        /// <summary>
        /// Without sound data a fade-out takes no time, so both modes leave the instance STOPPED.
        /// </summary>
        public RESULT stop(STOP_MODE mode)
        {
            var state = State;
            if (state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            lock (StudioSystem.Sync)
            {
                state.PlaybackState = PLAYBACK_STATE.STOPPED;
            }
            return RESULT.OK;
        }

        /// <summary>
        /// Frees the instance; the handle (and every copy of it) is invalid afterwards.
        /// </summary>
        public RESULT release()
        {
            if (State == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            StudioSystem.Remove(Handle);
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            var eventState = State;
            if (eventState == null)
            {
                state = PLAYBACK_STATE.STOPPED;
                return RESULT.ERR_INVALID_HANDLE;
            }
            lock (StudioSystem.Sync)
            {
                state = eventState.PlaybackState;
            }
            return RESULT.OK;
        }

        public RESULT setParameterValue(string name, float value)
        {
            var state = State;
            if (state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            if (string.IsNullOrEmpty(name))
            {
                return RESULT.ERR_INVALID_PARAM;
            }
            lock (StudioSystem.Sync)
            {
                state.Parameters[name] = value;
            }
            return RESULT.OK;
        }

        public RESULT getParameterValue(string name, out float value, out float finalValue)
        {
            value = 0f;
            finalValue = 0f;
            var state = State;
            if (state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            lock (StudioSystem.Sync)
            {
                if (name == null || !state.Parameters.TryGetValue(name, out value))
                {
                    return RESULT.ERR_INVALID_PARAM;
                }
            }
            finalValue = value;
            return RESULT.OK;
        }

        public RESULT getDescription(out EventDescription description)
        {
            var state = State;
            description = new EventDescription(state == null ? null : state.Path);
            return state == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }
    }
}
