/*
 * Minimal view contract that can be shown and hidden.
 */
namespace Aftermath.Client.Core.Presentation
{
    public interface IView
    {
        void Show();
        void Hide();
    }
}
