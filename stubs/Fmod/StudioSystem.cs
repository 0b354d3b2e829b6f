// Part of the FMOD stand-in: the store of live event instances and bus volumes behind the
// EventInstance, EventDescription and Bus handles (in FMOD these live in the Studio system).
using System.Collections.Generic;

namespace FMOD.Studio
{
    internal static class StudioSystem
    {
        public static readonly object Sync = new object();
        private static readonly Dictionary<int, EventState> Events = new Dictionary<int, EventState>();
        private static readonly Dictionary<string, float> BusVolumes = new Dictionary<string, float>();
        private static int _lastHandle;

        public static bool IsEventPath(string path)
        {
            return path != null && path.StartsWith("event:/");
        }

        public static bool IsBusPath(string path)
        {
            return path != null && path.StartsWith("bus:/");
        }

        public static int Create(string path)
        {
            lock (Sync)
            {
                var handle = ++_lastHandle;
                Events.Add(handle, new EventState(path));
                return handle;
            }
        }

        /// <summary>
        /// Null for a handle that was never created or is released.
        /// </summary>
        public static EventState Find(int handle)
        {
            lock (Sync)
            {
                EventState state;
                return Events.TryGetValue(handle, out state) ? state : null;
            }
        }

        public static void Remove(int handle)
        {
            lock (Sync)
            {
                Events.Remove(handle);
            }
        }

        public static int[] HandlesOf(string path)
        {
            lock (Sync)
            {
                var handles = new List<int>();
                foreach (var pair in Events)
                {
                    if (pair.Value.Path == path)
                    {
                        handles.Add(pair.Key);
                    }
                }
                return handles.ToArray();
            }
        }

        public static float GetBusVolume(string path)
        {
            lock (Sync)
            {
                float volume;
                return BusVolumes.TryGetValue(path, out volume) ? volume : 1f;
            }
        }

        public static void SetBusVolume(string path, float volume)
        {
            lock (Sync)
            {
                BusVolumes[path] = volume;
            }
        }

        /// <summary>
        /// A bus plays at its own volume times that of every bus above it: "bus:/SFX/UI" is under
        /// "bus:/SFX", which is under the master bus "bus:/".
        /// </summary>
        public static float GetFinalBusVolume(string path)
        {
            var volume = GetBusVolume(path);
            var parent = path.TrimEnd('/');
            while (parent.Length > "bus:".Length)
            {
                var slash = parent.LastIndexOf('/');
                parent = slash <= "bus:".Length ? "bus:/" : parent.Substring(0, slash);
                volume *= GetBusVolume(parent);
                if (parent == "bus:/")
                {
                    break;
                }
            }
            return volume;
        }
    }
}
