/*
 * Copies Unity's real time since startup and the frame delta into properties once per frame in
 * Update; both read 0 until the first Update has run.
 */
using UnityEngine;

namespace Aftermath.Client.Core.Utilities
{
    public sealed class TimeManager : MonoBehaviour, ITimeManager
    {
        public float RealTimeSinceStartup { get; private set; }
        public float DeltaTime { get; private set; }

        private void Update()
        {
            RealTimeSinceStartup = Time.realtimeSinceStartup;
            DeltaTime = Time.deltaTime;
        }
    }
}
