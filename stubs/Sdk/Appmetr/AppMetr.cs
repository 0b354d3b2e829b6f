// Stand-in for the AppMetr analytics SDK's Appmetr.Unity.AppMetr. Nothing is sent anywhere: the
// events are recorded, and Flush moves the pending batch to the flushed list.
using System;
using System.Collections.Generic;

namespace Appmetr.Unity
{
    public static class AppMetr
    {
        private static readonly object Sync = new object();
        private static readonly List<AppMetrEvent> Pending = new List<AppMetrEvent>();
        private static readonly List<AppMetrEvent> Flushed = new List<AppMetrEvent>();
        private static readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public static string Token { get; private set; }
        public static string UserId { get; private set; }
        public static bool IsPaused { get; private set; }

        public static void Setup(string token)
        {
            Token = token;
        }

        public static void AttachProperties()
        {
            AttachProperties(null);
        }

        /// <summary>
        /// Merges the properties into the user's properties and records an attach event.
        /// </summary>
        public static void AttachProperties(Dictionary<string, object> properties)
        {
            lock (Sync)
            {
                if (properties != null)
                {
                    foreach (var pair in properties)
                    {
                        Properties[pair.Key] = pair.Value;
                    }
                }
                Record("attach_properties", new Dictionary<string, object>(Properties));
            }
        }

        public static void TrackSession()
        {
            lock (Sync)
            {
                Record("track_session", null);
            }
        }

        public static void TrackEvent(string eventName)
        {
            TrackEvent(eventName, null);
        }

        public static void TrackEvent(string eventName, Dictionary<string, object> properties)
        {
            if (string.IsNullOrEmpty(eventName))
            {
                throw new ArgumentException("Event name is empty", "eventName");
            }
            lock (Sync)
            {
                Record(eventName, properties == null ? null : new Dictionary<string, object>(properties));
            }
        }

        public static void Identify(string userId)
        {
            UserId = userId;
        }

        public static void OnPause(bool pause)
        {
            IsPaused = pause;
        }

        public static void Flush()
        {
            lock (Sync)
            {
                Flushed.AddRange(Pending);
                Pending.Clear();
            }
        }

        public static IList<AppMetrEvent> PendingEvents
        {
            get { lock (Sync) { return Pending.ToArray(); } }
        }

        public static IList<AppMetrEvent> FlushedEvents
        {
            get { lock (Sync) { return Flushed.ToArray(); } }
        }

        private static void Record(string name, Dictionary<string, object> properties)
        {
            Pending.Add(new AppMetrEvent(name, UserId, properties));
        }
    }
}
