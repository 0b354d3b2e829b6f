/*
 * Something that can be aimed at and can toggle its highlight.
 */
namespace Aftermath.Client.GamePlay.Views.Aiming
{
    public interface IAimable
    {
        void ToggleHighlight(bool isHighlighted);
    }
}
