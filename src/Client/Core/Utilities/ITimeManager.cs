/*
 * Provides real time since startup and the per-frame delta time as floats.
 */
namespace Aftermath.Client.Core.Utilities
{
    public interface ITimeManager
    {
        float RealTimeSinceStartup { get; }
        float DeltaTime { get; }
    }
}
