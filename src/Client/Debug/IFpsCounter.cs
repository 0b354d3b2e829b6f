/*
 * Exposes the current measured frames per second as a float.
 */
namespace Aftermath.Client.Debug
{
    public interface IFpsCounter
    {
        float Fps { get; }
    }
}
