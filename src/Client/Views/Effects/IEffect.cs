/*
 * Basic effect lifecycle: play, stop, and query whether it is playing.
 */
namespace Aftermath.Client.Views.Effects {
    public interface IEffect {
        bool IsPlaying { get; }
        void Play();
        void Stop();
    }
}
