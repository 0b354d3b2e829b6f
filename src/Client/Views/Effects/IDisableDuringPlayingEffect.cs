
/*
 * Effect that can be hidden and shown, with an IsCanPlaying state flag.
 */
namespace Aftermath.Client.Views.Effects {
    public interface IDisableDuringPlayingEffect {
        bool IsCanPlaying { get; }
        void Hide();
        void Show();
    }
}
