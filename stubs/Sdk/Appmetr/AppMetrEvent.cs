// Part of the AppMetr stand-in (Appmetr.Unity): one recorded event.
using System.Collections.Generic;

namespace Appmetr.Unity
{
    public sealed class AppMetrEvent
    {
        public AppMetrEvent(string name, string userId, Dictionary<string, object> properties)
        {
            Name = name;
            UserId = userId;
            Properties = properties;
        }

        public string Name { get; private set; }
        public string UserId { get; private set; }
        public Dictionary<string, object> Properties { get; private set; }
    }
}
