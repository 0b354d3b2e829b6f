// Stand-in for FMOD Studio's FMOD.Studio.Bus: a mixer bus named by its path ("bus:/SFX"). Copies
// of a Bus share one volume.
namespace FMOD.Studio
{
    public struct Bus
    {
        internal readonly string Path;

        internal Bus(string path)
        {
            Path = path;
        }

        public bool isValid()
        {
            return StudioSystem.IsBusPath(Path);
        }

        public RESULT setVolume(float volume)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            if (volume < 0f || float.IsNaN(volume))
            {
                return RESULT.ERR_INVALID_PARAM;
            }
            StudioSystem.SetBusVolume(Path, volume);
            return RESULT.OK;
        }

        /// <summary>
        /// volume is the bus's own setting; finalvolume includes the buses above it.
        /// </summary>
        public RESULT getVolume(out float volume, out float finalvolume)
        {
            if (!isValid())
            {
                volume = 0f;
                finalvolume = 0f;
                return RESULT.ERR_INVALID_HANDLE;
            }
            volume = StudioSystem.GetBusVolume(Path);
            finalvolume = StudioSystem.GetFinalBusVolume(Path);
            return RESULT.OK;
        }
    }
}
