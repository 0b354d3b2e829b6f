/*
 * A floating message that can be shown and hidden.
 */
namespace Aftermath.Client.GamePlay.Views.FloatingMessages
{
    public interface IFloatingMessage
    {
        void Show();
        void Hide();
    }
}
