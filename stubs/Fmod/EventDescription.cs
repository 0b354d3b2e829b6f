// Stand-in for FMOD Studio's FMOD.Studio.EventDescription: names one event path and lists the
// live instances of it.
namespace FMOD.Studio
{
    public struct EventDescription
    {
        internal readonly string Path;

        internal EventDescription(string path)
        {
            Path = path;
        }

        /// <summary>
        /// Any path starting with "event:/" counts as valid here, whereas in FMOD a description is
        /// valid only for an event in a loaded bank.
        /// </summary>
        public bool isValid()
        {
            return StudioSystem.IsEventPath(Path);
        }

        public RESULT getPath(out string path)
        {
            path = Path;
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT createInstance(out EventInstance instance)
        {
            if (!isValid())
            {
                instance = default(EventInstance);
                return RESULT.ERR_INVALID_HANDLE;
            }
            instance = new EventInstance(StudioSystem.Create(Path));
            return RESULT.OK;
        }

        public RESULT getInstanceList(out EventInstance[] array)
        {
            var handles = isValid() ? StudioSystem.HandlesOf(Path) : new int[0];
            array = new EventInstance[handles.Length];
            for (var i = 0; i < handles.Length; i++)
            {
                array[i] = new EventInstance(handles[i]);
            }
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }
    }
}
